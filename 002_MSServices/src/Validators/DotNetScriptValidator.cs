/*
 * Validates a request parameter by compiling the configured .NET script and calling the
 * IScriptValidator it defines. The constructor copies the name, code, language and references out
 * of the configuration data. GetScriptValidator hands that data to Compiler.Compile on every
 * Validate call and instantiates the compiled type named Handler. No client-side validation code
 * is produced, and the help text shows only the validator name.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.ObjectBuilder2;
using System.Reflection;
using MS.Services.Compilers;
using MS.Services.Configuration;
using System.Text;

namespace MS.Services.Validators
{
    [ConfigurationElementType(typeof(DotNetScriptValidatorData))]
    public class DotNetScriptValidator : BaseValidator
    {
        string code;
        string name;
        LanguageEnum language;
        string references;
        DotNetScriptValidatorData data;

        public DotNetScriptValidator(ValidatorData validatorData)
        {
            // The as cast yields null for any other data type, and the next line then throws
            // NullReferenceException.
            data = validatorData as DotNetScriptValidatorData;
            name = data.Name;
            code = data.Code;
            language = data.Language;
            references = data.References;
        }

        public IScriptValidator GetScriptValidator(string serviceName, string atomName, string parameterName, string cacheName)
        {
            // The key is used only to label the exception raised when the compiled type does not
            // implement IScriptValidator.
            string key = string.Format("ValidatorScript:{0}.{1}.{2}.{3}", serviceName, atomName, parameterName, name);

            Assembly assembly = Compiler.Compile(serviceName, atomName, data);
            // The script must declare a top-level type named Handler with a public parameterless
            // constructor.
            Type handlerType = assembly.GetType("Handler");
            IScriptValidator validator = Activator.CreateInstance(handlerType) as IScriptValidator;
            if (validator == null)
                throw new CompilerCompileException(key, "Validator does not implement 'IScriptValidator'!", null);

            return validator;
        }


        #region BaseValidator Members

        public override bool Validate(ParameterData parameterData, string value, string serviceName, string atomName, string cacheName)
        {
            return GetScriptValidator(serviceName, atomName, parameterData.Name, cacheName).Validate(parameterData, value);
        }

        public override string GetClientSyncCode(ParameterData parameterData)
        {
            return "";
        }

        public override string GetClientAsyncCode(ParameterData parameterData)
        {
            return "";
        }

        public override string GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            // The &gt; entity renders as an arrow in the help page.
            sb.Append("<b>Name: </b>"); sb.Append(data.Name); sb.Append(" -&gt; .Net Validator.");
            sb.Append("<br>");
            return sb.ToString();
        }

        #endregion
    }
}
