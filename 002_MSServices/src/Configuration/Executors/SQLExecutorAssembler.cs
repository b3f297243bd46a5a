/*
 * Enterprise Library assembler that builds an SQLExecutor from SQLExecutorData. The object builder
 * picks it through the Assembler attribute on that data class.
 */
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services;
using MS.Services.Executors;

namespace MS.Services.Configuration.Executors{
    public class SQLExecutorAssembler : IAssembler<IExecutor, ExecutorData>
    {
        #region IAssembler<IExecutor,ExecutorData> Members

        public IExecutor Assemble(IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws InvalidCastException for any other ExecutorData subtype; the other
            // arguments are not used.
            SQLExecutorData config = (SQLExecutorData)objectConfiguration;

            return new SQLExecutor(config);
        }

        #endregion

    }

}
