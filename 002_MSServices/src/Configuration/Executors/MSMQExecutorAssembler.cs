/*
 * Turns an MSMQExecutorData configuration element into an MSMQExecutor when Enterprise Library
 * builds an IExecutor.
 */
using System.Web;
using System.Messaging; 
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services.Configuration;
using MS.Services.Executors;

namespace MS.Services.Configuration.Executors
{
	public class MSMQExecutorAssembler : IAssembler<IExecutor, ExecutorData>		
	{
		#region IAssembler Members

		public IExecutor Assemble(Microsoft.Practices.ObjectBuilder2.IBuilderContext context, ExecutorData objectConfiguration, 
			Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource, 
			ConfigurationReflectionCache reflectionCache)
		{
			// MSMQExecutorData names this assembler in its Assembler attribute, so any other
			// ExecutorData subtype here throws InvalidCastException.
			MSMQExecutorData data = (MSMQExecutorData)objectConfiguration;
			return new MSMQExecutor(data);
		}
		#endregion
	}
}
