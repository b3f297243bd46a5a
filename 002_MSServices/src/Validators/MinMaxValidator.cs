/*
 * Checks a parameter value against optional minimum and maximum bounds taken from
 * MinMaxValidatorData. The value and both bounds go through GetValue, so the comparison matches
 * the parameter's declared type: numeric for numbers, by date for DateTime, and by string
 * otherwise. Empty bounds are skipped. The same bounds also drive generated client JavaScript
 * snippets, in sync and async forms, and an HTML help fragment.
 */
using System;
using System.Text;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Validators
{
    [ConfigurationElementType(typeof(MinMaxValidatorData))]
    public class MinMaxValidator : BaseValidator
    {

        #region fields
        private String min;
        private String max;

        private MinMaxValidatorData data;
        #endregion
        

        #region constructor

        public MinMaxValidator(ValidatorData validatorData)
        {
            data = validatorData as MinMaxValidatorData;

            min = data.Min;

            max = data.Max;
        }
        #endregion
       
        public override bool Validate(ParameterData parameterData,String value,String serviceName,String atomName,String cacheName)
        {
            // A null value stays null and is not converted. For a non-null value, GetValue returns
            // null for types it does not handle, such as Boolean, Binary or TimeStamp, which leads
            // to the "not converted" exception right below.
            IComparable val = value == null ? null : GetValue(parameterData, value, "Parameter") as IComparable;

            if (val == null && value != null)
                throw new ParameterException(parameterData.Name, Services.Properties.Resources.ParameterNotConverted);

            if (min != null && min.Length > 0)
            {
                if (parameterData.Type == ParameterTypeType.Boolean ||
                    parameterData.Type == ParameterTypeType.Binary
                    )
                    throw new ParameterException(parameterData.Name, Services.Properties.Resources.ParameterNotComparable);

                IComparable vmin = GetValue(parameterData, min, "Minimum") as IComparable;

                if (vmin==null)
                    throw new ParameterException(parameterData.Name, Services.Properties.Resources.ParameterNotConverted);

                // A positive CompareTo means the minimum is above the value. With min "10" and
                // value "7" as Int32, 10.CompareTo(7) is 1, so the call is rejected as "less
                // than". Built-in types rank any instance above null, so a null value always fails
                // a set minimum.
                if (vmin.CompareTo(val) > 0)
                    throw new ParameterException(parameterData.Name, String.Format(Services.Properties.Resources.ParameterNotValidated, value == null ? "" : value.ToString(), min, "less than"));
            }
            
            if (max != null && max.Length > 0)
            {
                if (parameterData.Type == ParameterTypeType.Boolean ||
                    parameterData.Type == ParameterTypeType.Binary
                    )
                    throw new ParameterException(parameterData.Name, Services.Properties.Resources.ParameterNotComparable);

                IComparable vmax = GetValue(parameterData, max, "Maximum") as IComparable;

                if (vmax == null)
                    throw new ParameterException(parameterData.Name, Services.Properties.Resources.ParameterNotConverted);

                // With max "100" and value "150", 100.CompareTo(150) is -1, so the call is
                // rejected. A null value passes this check, because CompareTo(null) is positive.
                if (vmax.CompareTo(val) < 0)
                    throw new ParameterException(parameterData.Name, String.Format(Services.Properties.Resources.ParameterNotValidated, value == null ? "" : value.ToString(), max, "bigger than"));
            }

            return true;
        }

        /// <summary>
        /// For max "100" and parameter "age", this emits if(age&gt;'100') return {'Errors':['MAX
        /// age']};. The bound is quoted, so JavaScript compares numerically only if the variable
        /// holds a number; two strings are compared character by character.
        /// </summary>
        public override String GetClientSyncCode(ParameterData parameterData)
        {
            StringBuilder code = new StringBuilder();
            
            String paramName = parameterData.Name;

            if (max.Length>0)
                code.Append(String.Format(@"if({0}>'{1}') return {{'Errors':['MAX {0}']}};", paramName,ToScriptLiteral(max)));

            if (min.Length > 0)
                code.Append(String.Format(@"if({0}<'{1}') return {{'Errors':['MIN {0}']}};", paramName, ToScriptLiteral(min)));
  
            return code.ToString();
        }

        /// <summary>
        /// Same checks as the sync form, but a failure passes the error object to asyncResult and
        /// then returns, instead of returning it.
        /// </summary>
        public override String GetClientAsyncCode(ParameterData parameterData)
        {
            StringBuilder code = new StringBuilder();

            String paramName = parameterData.Name;

            if (max.Length > 0)
                code.Append(String.Format(@"if({0}>'{1}') {{asyncResult( {{'Errors':['MAX {0}']}}); return;}}", paramName, ToScriptLiteral(max)));

            if (min.Length > 0)
                code.Append(String.Format(@"if({0}<'{1}') {{asyncResult(  {{'Errors':['MIN {0}']}}); return;}}", paramName, ToScriptLiteral(min)));


            return code.ToString();
        }

        /// <summary>
        /// Lists the validator name and only the bounds that are set. "-&amp;gt;" renders as
        /// "-&gt;".
        /// </summary>
        public override String GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>Name: </b>");
            sb.Append(data.Name);
            sb.Append(" -&gt; ");
            sb.Append("&nbsp;&nbsp;");
            
            if (min != null && min.Length > 0)
            {
                sb.Append("<b>Minimum value:</b> ");
                sb.Append(min.ToString());
                sb.Append("&nbsp;&nbsp;");
            }

            if (max != null && max.Length > 0)
            {
                sb.Append("<b>Maximum value:</b> ");
                sb.Append(max.ToString());
                sb.Append("&nbsp;&nbsp;");
            }

            sb.Append("<br>");

            return sb.ToString();

        }

        /// <summary>
        /// The message argument names which value failed, "Parameter", "Minimum" or "Maximum", in
        /// the conversion error. Convert parses strings with the current culture. An out-of-range
        /// value such as "300" for Byte throws OverflowException, which is wrapped into
        /// ParameterException.
        /// </summary>
        private Object GetValue(ParameterData parameterData, Object val, String message)
        {
            try
            {
                switch (parameterData.Type)
                {
                    case ParameterTypeType.String:
                        return val.ToString();
                    case ParameterTypeType.Int64:
                        return Convert.ToInt64(val);
                    case ParameterTypeType.Int32:
                        return Convert.ToInt32(val);
                    case ParameterTypeType.Int16:
                        return Convert.ToInt16(val);
                    case ParameterTypeType.Float:
                        return Convert.ToSingle(val);
                    case ParameterTypeType.Double:
                        return Convert.ToDouble(val);
                    case ParameterTypeType.Decimal:
                        return Convert.ToDecimal(val);
                    case ParameterTypeType.DateTime:
                        return Convert.ToDateTime(val);
                    case ParameterTypeType.Char:
                        // Char is kept as a string, so Char bounds are compared as strings.
                        return Convert.ToString(val);
                    case ParameterTypeType.Byte:
                        return Convert.ToByte(val);
                }
            }
            catch (Exception ex)
            {
                throw new ParameterException(parameterData.Name, String.Format(Services.Properties.Resources.ParameterValidationConversion, val, message), ex);
            }

            // Reached for any type without a case above; callers treat null as "not convertible".
            return null;
        }
    }
}
