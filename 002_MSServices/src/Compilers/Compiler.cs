/*
 * Compiles script source held by an IDotNetCodeData into an in-memory assembly, picking a CodeDOM
 * provider from the data's language. Compile compiles data.Code and either returns the assembly or
 * throws with every diagnostic listed. CheckCompile compiles caller-supplied text with warnings
 * treated as errors and never lets a failure escape; it returns a report string instead. After a
 * clean build it also checks that a type named Handler can be created and implements one of three
 * script interfaces. Both methods reference System, System.Configuration, the assembly that
 * defines the data object's runtime type, an Enterprise Library assembly in that assembly's
 * folder, and any semicolon-separated extra references.
 */
using System;
using System.Text;
using System.Reflection;

using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using Microsoft.JScript;
using MS.Services;

namespace MS.Services.Compilers
{
    public class Compiler
    {
        public static int counter = 0;

        #region static methods
        /// <summary>
        /// Builds a DLL in memory from data.Code; the service and atom arguments play no part in
        /// the build. The Errors collection of CompilerResults holds warnings as well as errors, so
        /// even a single warning makes this method throw CompilerCompileException instead of
        /// returning an assembly.
        /// </summary>
        public static Assembly Compile(string service, string atom, IDotNetCodeData data)
        {
            CodeDomProvider provider;
            // Select the code provider based on the script language.
            switch (data.Language)
            {
                case LanguageEnum.CSharp:
                    provider = new CSharpCodeProvider();
                    break;
                case LanguageEnum.VisualBasic:
                    provider = new VBCodeProvider();
                    break;
                case LanguageEnum.JScript:
                    provider = new JScriptCodeProvider();
                    break;
                default:
                    // Any language value other than the three handled cases is rejected before any
                    // compilation work starts.
                    throw new NotSupportedCodeCompilerException(data.Name, data.Language, null);
            }

            CompilerParameters options = new CompilerParameters();

            // The script is compiled against the assembly that defines the data object's concrete
            // type, so script code can use the types defined there.
            Assembly msExecsAssembly = data.GetType().Assembly;

            string assemblyPath = new Uri(msExecsAssembly.CodeBase).LocalPath.Replace('\\', '/');
            int index = assemblyPath.LastIndexOf("/");
            // For "C:/app/bin/X.dll" the last slash is at index 10, which gives "C:/app/bin". When
            // there is no slash past position 0, the whole path is used as the directory.
            string assemblyDirectory = index > 0 ? assemblyPath.Substring(0, index) : assemblyPath;

            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add("System.Configuration.dll");
            options.ReferencedAssemblies.Add(assemblyPath);
            options.ReferencedAssemblies.Add(assemblyDirectory + "/Microsoft.Practices.EnterpriseLibrary.Common.dll");

            // For References ".\Lib.dll;System.Xml.dll", the first entry becomes
            // "C:/app/bin\.\Lib.dll" and the second is passed through as a name for the compiler
            // to resolve.
            if (data.References.Length > 0)
            {
                String[] refs = data.References.Split(';');
                foreach (String reference in refs)
                {
                    // Only entries that start with a dot and a backslash are treated as relative
                    // to the referenced assembly's folder.
                    if (reference.StartsWith(@".\"))
                        options.ReferencedAssemblies.Add(assemblyDirectory + "\\" + reference);
                    else
                        options.ReferencedAssemblies.Add(reference);
                }
            }                
            
            options.GenerateExecutable = false;
            options.IncludeDebugInformation = false;
            // Nothing is written to disk as a named output; the caller receives the loaded
            // assembly through CompiledAssembly.
            options.GenerateInMemory = true;   
            
            CompilerResults results = provider.CompileAssemblyFromSource(options,data.Code);

            if (results.Errors.Count > 0)
            {
                StringBuilder sb = new StringBuilder(results.Errors.Count);

                foreach( CompilerError error in results.Errors)
                    sb.AppendFormat("\r\nAt ({1},{2}) [{0} {3}]: {4}", error.IsWarning ? "Warning" : "ERROR", error.Line, error.Column, error.ErrorNumber, error.ErrorText );

                throw new CompilerCompileException(data.Name, sb.ToString(), null);
            }

            return results.CompiledAssembly;

        }

        /// <summary>
        /// The data object supplies only the language, name and references; the text that is
        /// actually compiled is the code argument. Every failure, whether a provider, compile or
        /// Handler check problem, goes into the returned text instead of being thrown. So callers
        /// must read the string, which ends in "Successful!..." only when nothing failed.
        /// </summary>
        public static String CheckCompile(IDotNetCodeData data, String code)
        {
            StringBuilder sb = new StringBuilder();
            bool compileFail = false;

            try
            {
                CodeDomProvider provider;
                // Select the code provider based on the script language.
                switch (data.Language)
                {
                    case LanguageEnum.CSharp:
                        provider = new CSharpCodeProvider();
                        break;
                    case LanguageEnum.VisualBasic:
                        provider = new VBCodeProvider();
                        break;
                    case LanguageEnum.JScript:
                        provider = new JScriptCodeProvider();
                        break;
                    default:
                        throw new NotSupportedCodeCompilerException(data.Name, data.Language, null);
                }

                CompilerParameters options = new CompilerParameters();

                Assembly msExecsAssembly = data.GetType().Assembly;

                string assemblyPath = new Uri(msExecsAssembly.CodeBase).LocalPath.Replace('\\', '/');
                int index = assemblyPath.LastIndexOf("/");
                string assemblyDirectory = index > 0 ? assemblyPath.Substring(0, index) : assemblyPath;
                
                // Unlike Compile, this pass fails on warnings through the compiler itself, so they
                // appear in Errors next to real errors.
                options.TreatWarningsAsErrors = true;

                options.ReferencedAssemblies.Add("System.dll");
                options.ReferencedAssemblies.Add("System.Configuration.dll");
                options.ReferencedAssemblies.Add(assemblyPath);
                options.ReferencedAssemblies.Add(assemblyDirectory + "/Microsoft.Practices.EnterpriseLibrary.Common.dll");

                // Here references are added exactly as written, with no special handling for
                // entries that start with a dot and a backslash.
                if (data.References.Length > 0)
                {
                    String[] refs = data.References.Split(';');
                    foreach (String reference in refs)
                        options.ReferencedAssemblies.Add(reference);
                }
                
                options.GenerateExecutable = false;
                options.IncludeDebugInformation = false;
                options.GenerateInMemory = true;
                
                CompilerResults results = provider.CompileAssemblyFromSource(options, code);

                if (results.Errors.Count > 0)
                {
                    compileFail = true;
                    foreach (CompilerError error in results.Errors)
                        sb.AppendFormat("\r\nAt ({1},{2}) [{0} {3}]: {4}", error.IsWarning ? "Warning" : "ERROR", error.Line, error.Column, error.ErrorNumber, error.ErrorText);
                }

                Assembly tmpAssembly = results.CompiledAssembly;

                if (!compileFail)
                {
                    try
                    {
                        // GetType looks up "Handler" as a full type name, so the class must have
                        // no namespace. If it is missing, tmpType is null and CreateInstance
                        // throws ArgumentNullException, which the ArgumentException handler below
                        // catches.
                        Type tmpType = tmpAssembly.GetType("Handler");
                        // Three separate instances are created, one for each interface test, so
                        // Handler needs a public parameterless constructor. If it has none,
                        // CreateInstance throws and the general handler below reports it.
                        IScriptExecutor tmpExecuter = Activator.CreateInstance(tmpType) as IScriptExecutor;
                        IScriptValidator tmpValidator = Activator.CreateInstance(tmpType) as IScriptValidator;
                        IScriptShield tmpShield = Activator.CreateInstance(tmpType) as IScriptShield;

                        // Implementing any one of the three interfaces is enough to pass.
                        if (tmpExecuter == null && tmpValidator == null && tmpShield == null)
                        {
                            compileFail = true;
                            sb.Append("The 'Handler' class must implement either 'IScriptExecutor', 'IScriptValidator' or 'IScriptShield'!");
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Reached when no Handler type was found, because ArgumentNullException
                        // derives from ArgumentException.
                        compileFail = true;
                        sb.Append("The script must have a class name 'Handler' that implements 'IScriptExecutor', 'IScriptValidator' or 'IScriptShield'!");
                    }
                    catch (Exception ex)
                    {
                        compileFail = true;
                        sb.Append("Some error Occured! Does 'Handler' class implements 'IScriptExecutor', 'IScriptValidator' or 'IScriptShield'? The error is:" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the Handler checks, including the
                // unsupported-language exception and failures while resolving the assembly path,
                // and reports only its message.
                sb.Append(ex.Message);
                compileFail = true;
            }

            // The success text is added only when no earlier step set the failure flag, so a
            // failed report never contains it.
            if (!compileFail)
                sb.Append("Successful! Execute method created!");

            return sb.ToString();
        }
        #endregion
    }
}
