/*
 * A validator node that holds .NET script code, its language and its assembly references. The Code
 * property shows only a placeholder in the grid, while the hidden CodeValue exposes the real text.
 * ValidatorData packs the current fields into a new DotNetScriptValidatorData.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents the <see cref="DotNetScriptValidatorNode"/> for the Microsoft Configuration UI.
	/// </summary>
	
	[Image(typeof(DotNetScriptExecutorNode))]
	public class DotNetScriptValidatorNode : ValidatorNode
	{
		#region Fields
		private string code;
		private LanguageEnum language;
		private string references;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="DotNetScriptValidatorData"/>.
		/// </summary>
		public DotNetScriptValidatorNode()
			: this(new DotNetScriptValidatorData(Resources.DotNetScriptValidator))
		{
			// The data constructor runs first, and these defaults then replace whatever it copied:
			// two references, CSharp and the sample code.
			this.references = "System.Xml.dll;System.Data.dll";
			this.language = LanguageEnum.CSharp;
			this.code = Resources.DotNetScriptValidatorSampleCode;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DotNetScriptValidatorNode"/>.
		/// </summary>
		/// <param name="data">configurable settings for a validator, defined using the configuration file</param>
		public DotNetScriptValidatorNode(DotNetScriptValidatorData data)
			: base(data)
		{
			this.references = data.References;
			this.language = data.Language;
			this.code = data.Code;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Represents the code used inside the validator node.
		/// </summary>
		[Editor(typeof(CodeEditor), typeof(UITypeEditor))]
		[SRDescription("DotNetScriptExecutorCodeDescription", typeof(Resources))]
		[Required]
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[Text(".Net Code Editor")]
		public string Code
		{
			get
			{
				// The getter never returns the text itself, only "<Empty>" or "<.Net Code>". The
				// stored code must not be null here.
				if (this.code.Length == 0)
				{
					return "<Empty>";
				}
				else
				{
					return "<.Net Code>";
				}
			}
			set
			{
				// The setter stores whatever full text is assigned.
				this.code = value;
			}
		}


		/// <summary>
		/// The language used in the execution of the assembly named Language.
		/// </summary>		
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("DotNetScriptExecutorLanguageDescription", typeof(Resources))]
		public LanguageEnum Language
		{
			get
			{
				return language;
			}
			set
			{
				language = value;
			}
		}

		/// <summary>
		/// The List of references utilized by the assembly named References.
		/// </summary>
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("DotNetScriptExecutorReferencesDescription", typeof(Resources))]
		public string References
		{
			get
			{
				return references;
			}
			set
			{
				references = value;
			}
		}

		/// <summary>
		/// The code field of the string that is sent to name CodeValue during processing.
		/// </summary>
		[Browsable(false)]
		public string CodeValue
		{
			get
			{
				// This is hidden from the grid and is the only way to read the actual code.
				return this.code;
			}
		}

		/// <summary>
		/// A validator data object built using the properties of this node.
		/// </summary>
		public override ValidatorData ValidatorData
		{
			get
			{
				// A new object is built on each read under the node's current Name, so changes to
				// it do not reach the node.
				return new DotNetScriptValidatorData(Name) { Code = code, Language = language, References = references };
			}
		}
		#endregion

	}
}
