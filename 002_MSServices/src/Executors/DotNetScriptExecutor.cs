/*
 * Runs a compiled script for an atom. The constructor keeps the script's configuration, and
 * Execute hands the atom, context and generator to an IScriptExecutor from the ScriptExecutor
 * property. That property looks the instance up in a cache keyed by service, atom and script name.
 * On a miss it compiles the configuration, creates the type named Handler from the resulting
 * assembly, and caches that instance, so later calls with the same key reuse one compiled handler.
 */
#region Using directives

using System;
using System.Reflection;
using System.Web.Caching;
using System.CodeDom.Compiler;

using MS.Services;
using MS.Services.Compilers;
using MS.Services.Generators;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;

using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

#endregion

namespace MS.Services.Executors
{
	[ConfigurationElementType(typeof(DotNetScriptExecutorData))]
	public class DotNetScriptExecutor : BaseExecutor
	{
        private string code;
        private string name;
        private LanguageEnum language;
	    private string references;
        private DotNetScriptExecutorData data;

        public DotNetScriptExecutor(ExecutorData executorData)
		{
		    data = executorData as DotNetScriptExecutorData;

		    name = data.Name;
			code = data.Code;
		    language = data.Language;
		    references = data.References;
        }

	    public IScriptExecutor ScriptExecutor
	    {
            get
            {
                ICacheManager cache = CacheFactory.GetCacheManager(CurrentCache);
                // For example, service Orders, atom List and script name Main give the key
                // "Script:Orders.List.Main".
                string key = string.Format("Script:{0}.{1}.{2}", CurrentService, CurrentAtom, name);

                IScriptExecutor scriptExecutor = cache[key] as IScriptExecutor;
                if (scriptExecutor == null)
                {
                    Assembly assembly = Compiler.Compile(CurrentService, CurrentAtom, data);
                    // Handler must be a type outside any namespace. Otherwise GetType returns null
                    // and CreateInstance throws ArgumentNullException before the cache is touched.
                    Type type = assembly.GetType("Handler");
                    scriptExecutor = Activator.CreateInstance(type) as IScriptExecutor;
                    // A Handler that does not implement IScriptExecutor is never cached, so each
                    // access compiles the script again and throws CompilerCompileException.
                    if (scriptExecutor != null) cache.Add(key, scriptExecutor);
                    else throw new CompilerCompileException(key, "Executor does not implement 'IScriptExecutor'!", null);
                }

                return scriptExecutor;
            }
	    }

	    #region Executor Members

		public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
		    ScriptExecutor.Execute(atom, context, generator);
		}

		#endregion
	}
}
