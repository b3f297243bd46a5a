/*
 * Declares the configuration element for an IronPython executor, whose required "code" attribute
 * holds the script text. It also declares the assembler that the Assembler attribute ties to the
 * element: when configuration builds an executor, the assembler casts the element and hands it
 * whole to a new IronPythonExecutor.
 */
using System.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;

using MS.Services.Executors;

namespace MS.Services.Configuration.Executors
{
	[Assembler(typeof(IronPythonExecutorAssembler))]
	public class IronPythonExecutorData : ExecutorData
	{
		private const string codeProperty = "code";

		public IronPythonExecutorData()
		{
		}

		/// <summary>
		/// Passes the executor type that configuration builds for this element.
		/// </summary>
		public IronPythonExecutorData(string name)
			: base(name, typeof(IronPythonExecutor))
		{
		}

		[ConfigurationProperty(codeProperty, IsRequired = true)]
		public string Code
		{
			get { return (string)base[codeProperty]; }
			set { base[codeProperty] = value; }
		}
	}

	public class IronPythonExecutorAssembler : IAssembler<IExecutor, ExecutorData>
	{
		public IExecutor Assemble(IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			IronPythonExecutorData executorData = (IronPythonExecutorData)objectConfiguration;
			return new IronPythonExecutor(executorData);
		}
	}

}
