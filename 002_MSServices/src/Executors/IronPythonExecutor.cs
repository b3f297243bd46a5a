/*
 * Runs a configured IronPython script as an executor step, with its output wrapped between the
 * generator's header and footer. The script source is cached under a key built from
 * CurrentService, CurrentAtom and this executor's name. The script sees the request context, the
 * generator and the atom as the variables context, generator and atom.
 */
using System;
using System.Reflection;
using System.Web;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Executors
{
	[ConfigurationElementType(typeof(IronPythonExecutorData))]
	public class IronPythonExecutor : BaseExecutor
	{
		/// <summary>
		/// The script text and the name used in the cache key, both copied from the configuration
		/// when the executor is built.
		/// </summary>
		String code;
		String name;

		public IronPythonExecutor(ExecutorData executorData)
			: base()
		{
			IronPythonExecutorData data = executorData as IronPythonExecutorData;

			name = data.Name;
			code = data.Code;
		}

		public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
			try
			{
				// Inside the try, so the footer is still written if the header call throws.
				generator.WriteHeader(true);

				ICacheManager cache = CacheFactory.GetCacheManager(CurrentCache);
				String key = String.Format("Python:{0}.{1}.{2}", CurrentService, CurrentAtom, name);

				// A source kept in the cache runs on the engine that made it.
				ScriptSource pythonCode = cache[key] as ScriptSource;
				// The scope below is made from this same engine, so a cached source and its scope
				// always belong to one engine.
				ScriptEngine engine = pythonCode != null ? pythonCode.Engine : Python.CreateEngine();
				ScriptScope scope = engine.CreateScope();
				ScriptRuntime runtime = engine.Runtime;

				// Loads the assembly that defines the atom's runtime type, so the script can
				// import its types.
				runtime.LoadAssembly(Assembly.GetAssembly(atom.GetType()));

				if (pythonCode == null)
				{
					// A source created on first use is bound to this call's engine. Later requests
					// reuse it and that engine.
					pythonCode = engine.CreateScriptSourceFromString(code, SourceCodeKind.Statements);
					cache.Add(key, pythonCode);
				}

				scope.SetVariable("context", context);
				scope.SetVariable("generator", generator);
				scope.SetVariable("atom", atom);

				List<string> searchPaths = new List<string>();
				searchPaths.Add(RuntimeEnvironment.GetRuntimeDirectory());
				// Replaces the engine's search paths on every call with a single entry, the
				// runtime directory.
				engine.SetSearchPaths(searchPaths);

				pythonCode.Execute(scope);
			}
			finally
			{
				// Runs whether the script succeeds or throws; an exception still propagates after
				// the footer is written.
				generator.WriteFooter(true);
			}
		}
	}
}
