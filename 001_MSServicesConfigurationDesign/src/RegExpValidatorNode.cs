/*
 * Keeps a regular expression and its RegexOptions for a validator node, copied in from
 * RegExpValidatorData and copied out into a new RegExpValidatorData on each read of ValidatorData.
 */
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Node for a validator that checks a value against a regular expression.
	/// </summary>
	[Image(typeof(RegExpValidatorNode))]
	public class RegExpValidatorNode : ValidatorNode
	{
		string regExp;
		/// <summary>
		/// RegexOptions is a flags enum, so this can hold combinations such as IgnoreCase with
		/// Multiline.
		/// </summary>
		RegexOptions regExpOptions;

		public RegExpValidatorNode()
			: this(new RegExpValidatorData(Resources.RegExpValidator))
		{
		}

		public RegExpValidatorNode(RegExpValidatorData data)
			: base(data)
		{
			this.regExp = data.RegExp;
			this.regExpOptions = data.RegExpOptions;
		}

		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("ParameterValidationRegExpDescription", typeof(Resources))]
		public string RegExp
		{
			get { return this.regExp; }
			set { this.regExp = value; }
		}

		[SRCategory("CategoryGeneral", typeof(Resources))]
		public RegexOptions RegExpOptions
		{
			get { return this.regExpOptions; }
			set { this.regExpOptions = value; }
		}

		public override ValidatorData ValidatorData
		{
			// The pattern is kept as text and never compiled here, so an invalid pattern passes
			// through this node as is.
			get { return new RegExpValidatorData(this.Name) { RegExp = this.RegExp, RegExpOptions = this.RegExpOptions }; }
		}
	}
}
