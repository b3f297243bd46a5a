/*
 * An executor node that holds .NET script code, its language and a reference list, and builds
 * DotNetScriptExecutorData from them. The grid's Code property shows only a placeholder and opens
 * the code editor. The real text is stored in the code field and read through the hidden
 * CodeValue.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents a DotNetScriptExecutorNode.
	/// </summary>
	
	[SelectedImage(typeof(DotNetScriptExecutorNode))]
	[Image(typeof(DotNetScriptExecutorNode))]
	internal class DotNetScriptExecutorNode : ExecutorNode
	{
		#region Fields
		private string code;
		private LanguageEnum language;
		private string references;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="DotNetScriptExecutorData"/> class.
		/// </summary>
		public DotNetScriptExecutorNode()
			: this(new DotNetScriptExecutorData(Resources.DefaultDotNetScriptExecutorName))
		{
			// These defaults override the values just copied from the new data object by the
			// chained constructor. References are separated by semicolons.
			this.references = "System.Xml.dll;System.Data.dll";
			this.language = LanguageEnum.CSharp;
			this.code = Resources.DotNetScriptExecutorSampleCode;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DotNetScriptExecutorNode"/> class.
		/// </summary>
		/// <param name="data">configurable settings for an executor, defined using the configuration file</param>
		public DotNetScriptExecutorNode(DotNetScriptExecutorData data)
			: base(data)
		{
			// The loaded values are copied from data, and the node works on its own fields from
			// then on.
			this.code = data.Code;
			this.language = data.Language;
			this.references = data.References;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Represents the code used inside the Dot Net Script Executor Node.
		/// </summary>
		[Required]
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("DotNetScriptExecutorCodeDescription", typeof(Resources))]
		[Editor(typeof(CodeEditor), typeof(UITypeEditor))]
		[Text(".Net Code Editor")]
		public string Code
		{
			get
			{
				// The stored code must not be null, or Length throws. Any non-empty text, even a
				// single space, shows as "<.Net Code>".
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
				// Unlike the getter, the setter stores the full text, so the value read back never
				// equals the value assigned.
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
				return this.language;
			}
			set
			{
				this.language = value;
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
				return this.references;
			}
			set
			{
				this.references = value;
			}
		}

		/// <summary>
		/// This property is invisible in our Configuration Console and contains the code
		/// as a string that can be sent to the CodeValue to be processed.
		/// </summary>
		[Browsable(false)]
		public string CodeValue
		{
			get
			{
				// This is the only way to read the real code.
				return this.code;
			}
		}

		/// <summary>
		/// Returns the DotNetScriptExecutorData for this node instance.
		/// </summary>
		public override ExecutorData ExecutorData
		{
			get
			{
				// A new data object is built on each read, so it reflects the node's latest Name
				// and field values.
				return new DotNetScriptExecutorData(Name)
				{
					Code = code,
					Language = language,
					References = references,
				};
			}
		}
		#endregion

	}
}
