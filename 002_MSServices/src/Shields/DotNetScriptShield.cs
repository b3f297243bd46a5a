/*
 * Runs a shield whose check is script code taken from DotNetScriptShieldData. Protect flattens the
 * name/value rows into a dictionary and compiles the configured script through Compiler.Compile.
 * It then creates the script's Handler type and calls its Protect with the dictionary and context.
 * Any failure after the dictionary is built is rethrown as a ShieldException naming the shield and
 * atom.
 */
using System;
using MS.Services.Configuration;
using MS.Services.Configuration.Shields;
using System.Reflection;
using System.Security;
using System.CodeDom.Compiler;
using MS.Services.Properties;
using System.Collections.Specialized;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Scripting.Hosting;
using IronPython.Hosting;
using Microsoft.JScript;
using MS.Services.Compilers;

namespace MS.Services.Shields
{
    /// <summary>
    /// .NET Script Shield
    /// </summary>
    [ConfigurationElementType(typeof(DotNetScriptShieldData))]
    public class DotNetScriptShield : BaseShield
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="shieldData">Shield's configuration object</param>
        public DotNetScriptShield(ShieldData shieldData)
        {
            // shieldData must be a DotNetScriptShieldData; with another type data is null and the
            // next line throws NullReferenceException.
            data = shieldData as DotNetScriptShieldData;
            this.name = data.Name;
            this.code = data.Code;
            this.language = data.Language;
            this.references = data.References;
        }

        string code;
        string name;
        LanguageEnum language;
        string references;
        DotNetScriptShieldData data;

        /// <summary>
        /// Returns shield's parameter
        /// </summary>
        public override NamedElementCollection<ShieldParameterData> Parameters
        {
            get { return data.Parameters; }
        }

        /// <summary>
        /// Protect method - is being called to check whether or not the .NET script shield protects the specified service.
        /// </summary>
        public override void Protect(String[][] parameters, String serviceName, String atomName, String shieldName, String cacheName, IBriteZaContext context)
        {

            StringDictionary parametersDictionary = new StringDictionary();
            // Each row must hold at least a name and a value. StringDictionary keys are
            // case-insensitive, so repeated names, or names differing only in case, make Add throw
            // ArgumentException. Because this loop runs before the try, that error is not wrapped
            // in a ShieldException.
            for (int row = 0; row < parameters.Length; row++)
                parametersDictionary.Add(parameters[row][0], parameters[row][1]);

            try
            {
                IScriptShield shield = GetScriptShield(serviceName, atomName, shieldName, cacheName);
                // call protect method in the script
                shield.Protect(parametersDictionary, context);
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception, so compile errors and
                // script failures can still be told apart.
                throw new ShieldException(String.Format(Resources.ShieldException, shieldName, atomName), e);
            }
        }

        private IScriptShield GetScriptShield(String serviceName, String atomName, String shieldName, String cacheName)
        {
            Assembly assembly;

            // Compilation is requested on every call to Protect, using the service, atom and
            // shield data as inputs.
            assembly = Compiler.Compile(serviceName, atomName, this.data);

            // The script must define a type named Handler. If it does not, GetType returns null
            // and CreateInstance throws ArgumentNullException, which Protect wraps in a
            // ShieldException.
            Type type = assembly.GetType("Handler");
            // If Handler does not implement IScriptShield, the as-cast gives null and the call in
            // Protect throws NullReferenceException, which is also wrapped.
            return Activator.CreateInstance(type) as IScriptShield;
        }

    }
}
