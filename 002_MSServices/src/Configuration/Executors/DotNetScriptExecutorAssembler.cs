/*
 * Builds a DotNetScriptExecutor from configuration data when the Enterprise Library object builder
 * asks this assembler for an IExecutor.
 */
namespace MS.Services.Configuration.Executors
{
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.ObjectBuilder2;
    using MS.Services.Executors;

    public class DotNetScriptExecutorAssembler : IAssembler<IExecutor, ExecutorData>
    {
        #region IAssembler Members

        public IExecutor Assemble(IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast assumes the configuration is the script-executor subtype; any other
            // ExecutorData subtype raises an InvalidCastException here.
            DotNetScriptExecutorData data = (DotNetScriptExecutorData)objectConfiguration;
            return new DotNetScriptExecutor(data);
        }

        #endregion
    }
}
