/*
 * Validates a parameter value against a configured regular expression and RegexOptions. Null or
 * empty values pass. It also emits matching client JavaScript, in sync and async forms, which uses
 * RegExp with the options translated to JavaScript flags, and it builds an HTML help fragment that
 * shows the pattern and options.
 */
using System;
using System.Text;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Text.RegularExpressions;

namespace MS.Services.Validators
{
    [ConfigurationElementType(typeof(RegExpValidatorData))]
    public class RegExpValidator:BaseValidator
    {
        #region fields
        
        private RegexOptions options;
        private String regExp;

        private RegExpValidatorData data;
        #endregion

        #region constructor

        public RegExpValidator(ValidatorData validatorData)
        {
            data = validatorData as RegExpValidatorData;

            regExp = data.RegExp;

            options = data.RegExpOptions;
        }
	#endregion

        /// <summary>
        /// Both an empty value and an empty pattern make the check pass. The Regex is built on
        /// every call, so a malformed pattern throws ArgumentException only at validation time.
        /// </summary>
        public override bool Validate(ParameterData parameterData, String value,String serviceName,String atomName,String cacheName)
        {
            if (!String.IsNullOrEmpty(value))
                if (!String.IsNullOrEmpty(regExp))
                {
                    Regex tmpRegExp = new Regex(regExp, options);

                    // IsMatch succeeds on a match anywhere in the value; for example, "\d+"
                    // accepts "a1". The pattern must be anchored to require a whole-value match.
                    if (!tmpRegExp.IsMatch(value))
                        throw new ParameterException(parameterData.Name, String.Format(Services.Properties.Resources.ParameterMustMatchRegExp, regExp, options));
                }

            return true;
        }

        public override String GetClientSyncCode(ParameterData parameterData)
        {
            String paramName = parameterData.Name;

            if(regExp.Length>0)
                return String.Format("if(!(new RegExp('{0}','g{1}')).test({2})) return {{'Errors':['REG {2}']}};", ToScriptLiteral(regExp),ToJScriptRegExpOptions(options), paramName);
            
            return "";
        }

        public override String GetClientAsyncCode(ParameterData parameterData)
        {
            String paramName = parameterData.Name;

            if (regExp.Length > 0)
                return String.Format("if(!(new RegExp('{0}','g{1}')).test({2})) {{asyncResult(  {{'Errors':['REG {2}']}}); return;}}", ToScriptLiteral(regExp), ToJScriptRegExpOptions(options), paramName);

            return "";
        }

        public override String GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>Name: </b>");
            sb.Append(data.Name);
            sb.Append(" -&gt; ");
            sb.Append("&nbsp;&nbsp;");
            
            // Reads the pattern from the configuration object rather than the copied field; both
            // hold the same value, set in the constructor.
            if (data.RegExp!=null && data.RegExp.Length > 0)
            {
                sb.Append("<b>Regular Expression:</b> ");
                sb.Append(regExp);
                sb.Append("&nbsp;&nbsp;");

                sb.Append("<b>Options:</b> ");
                sb.Append(options.ToString());
                sb.Append("&nbsp;&nbsp;");
            }
            
            sb.Append("<br>");

            return sb.ToString();

        }

        /// <summary>
        /// Only IgnoreCase becomes "i" and Multiline becomes "m"; for example, IgnoreCase|Multiline
        /// gives "im". Other RegexOptions have no client equivalent here and are dropped, so client
        /// and server checks can differ.
        /// </summary>
        private String ToJScriptRegExpOptions(RegexOptions regexOptions)
        {
            String code = "";

            if ((regexOptions & RegexOptions.IgnoreCase) > 0)
                code += "i";

            if ((regexOptions & RegexOptions.Multiline) > 0)
                code += "m";

            return code;
        }

    }
}
