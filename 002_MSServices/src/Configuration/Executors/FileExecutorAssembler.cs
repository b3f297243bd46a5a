/*
 * Turns a FileExecutorData configuration element into a FileExecutor when Enterprise Library
 * builds an IExecutor.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using MS.Services.Configuration;
using MS.Services.Executors;

namespace MS.Services.Configuration.Executors
{
	public class FileExecutorAssembler : IAssembler<IExecutor, ExecutorData>		
	{
		#region IAssembler Members

		public IExecutor Assemble(Microsoft.Practices.ObjectBuilder2.IBuilderContext context, ExecutorData objectConfiguration, 
			Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource, 
			ConfigurationReflectionCache reflectionCache)
		{
			// FileExecutorData names this assembler in its Assembler attribute, so any other
			// ExecutorData subtype here throws InvalidCastException.
			FileExecutorData data = (FileExecutorData)objectConfiguration;
			return new FileExecutor(data);
		}
		#endregion
	}
}
