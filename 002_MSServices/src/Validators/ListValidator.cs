using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;

namespace MS.Services.Validators
{
    /// <summary>
    /// A validator that validates that the specified value is a item inside a list
    /// </summary>
    [ConfigurationElementType(typeof(ListValidatorData))]
    public class ListValidator : BaseValidator
    {
        private string list;
        private string[] items;
        private bool caseSensitive;
        private bool trim;
        private ListValidatorData data;

        /// <summary>
        /// Construct a ListValidator
        /// </summary>
        /// <param name="validatorData">Validator data used to configure the validator</param>
        public ListValidator(ValidatorData validatorData)
        {
            data = validatorData as ListValidatorData;
            list = data.List;
            trim = data.TrimLeadingSpaces;
            caseSensitive = data.CaseSensitive;
            // Items are upper-cased once here when matching is case-insensitive, so Validate must
            // upper-case the input the same way.
            items = caseSensitive ? list.Split(',') : list.ToUpper().Split(',');
        }

        /// <summary>
        /// Validates that the specified value is a item inside a list
        /// </summary>
        /// <param name="parameterData">Parameter meta data</param>
        /// <param name="value">String to be validated</param>
        /// <param name="serviceName">Service name</param>
        /// <param name="atomName">Atom name</param>
        /// <param name="cacheName">Cache name</param>
        /// <returns>true, if value param is one of the items</returns>
        public override bool Validate(ParameterData parameterData, string value, string serviceName, string atomName, string cacheName)
        {
            bool result = false;
            string auxData;
            if (!caseSensitive)
                auxData = value == null ? null : value.ToUpper();
            else
                auxData = value;

            for (int i = 0; i < items.Length; i++)
            {
                string theItem;
                // Trim removes spaces at both ends, not only leading ones.
                if (trim) theItem = items[i].Trim(); else theItem = items[i];
                if (theItem == auxData)
                {
                    result = true;
                    break;
                }
            }
            // A value that is not in the list throws, so a false result is never returned to the
            // caller.
            if (!result) throw new ParameterException(parameterData.Name, String.Format(Properties.Resources.ParameterNotInList, value == null ? "" : value), null);

            return result;
        }

        /// <summary>
        /// Returns the client code for validating the parameter.
        /// </summary>
        /// <param name="parameterData">Parameter</param>
        /// <returns>Client code for validating the parameter.</returns>
        public override string GetClientSyncCode(ParameterData parameterData)
        {
            StringBuilder sb = new StringBuilder();
            string paramName = parameterData.Name;
            // An empty list produces no client check, but the server-side Validate still rejects
            // any value that does not match an empty item.
            if (list.Length > 0)
                return String.Format("var o={{'list':'{1}','trim':{2},'upper':{3}}},list=(o.upper)?o.list.toUpperCase().split(','):o.list.split(','),txt=(o.upper)?{0}.toUpperCase():{0},f=false;for(var i=0;i<list.length;i++){{var t=(o.trim)?list[i].replace(/^\\s+/g,'').replace(/\\s+$/g,''):list[i];if(t===txt){{f=true;break;}}}};if(!f) return {{'Errors':['NIL {0}']}};", paramName, list.Replace("'", "\\'"), trim ? "true" : "false", caseSensitive ? "false" : "true");
            else
                return "";
        }

        /// <summary>
        /// Returns the client code for validating the parameter.
        /// </summary>
        /// <param name="parameterData">Parameter</param>
        /// <returns>Client code for validating the parameter.</returns>
        public override string GetClientAsyncCode(ParameterData parameterData)
        {
            string paramName = parameterData.Name;
            if (list.Length > 0)
                return String.Format("var o={{'list':'{1}','trim':{2},'upper':{3}}},list=(o.upper)?o.list.toUpperCase().split(','):o.list.split(','),txt=(o.upper)?{0}.toUpperCase():{0},f=false;for(var i=0;i<list.length;i++){{var t=(o.trim)?list[i].replace(/^\\s+/g,'').replace(/\\s+$/g,''):list[i];if(t===txt){{f=true;break;}}}};if(!f) {{asyncResult( {{'Errors':['NIL {0}']}}); return;}}", paramName, list.Replace("'", "\\'"), trim ? "true" : "false", caseSensitive ? "false" : "true");
            else
                return "";
        }

        /// <summary>
        /// Get the help about this validator in HTML.
        /// </summary>
        /// <returns>The help about this validator in HTML.</returns>
        public override string GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>Name: </b>");
            sb.Append(data.Name);
            sb.Append(" -&gt; ");
            sb.Append("&nbsp;&nbsp;");
            if(list!=null && list.Length > 0)
            {
                sb.Append("<b>List:</b> ");
                sb.Append(list);
                sb.Append("&nbsp;&nbsp;");
                sb.Append("<b>Case Sensitive:</b> ");
                sb.Append(caseSensitive);
                sb.Append("&nbsp;&nbsp;");
                sb.Append("<b>Trim Leading Spaces:</b> ");
                sb.Append(trim);
                sb.Append("&nbsp;&nbsp;");
            }
            sb.Append("<br>");
            return sb.ToString();
        }
    }
}
