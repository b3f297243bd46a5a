/*
 * Lets configuration name a NullExecutor. The data class points at the executor type, and the
 * assembler attribute routes building to NullExecutorAssembler.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration.Executors
{
    using OB = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

    [OB.Assembler(typeof(NullExecutorAssembler))]
    public class NullExecutorData : ExecutorData
    {
        public NullExecutorData() { }

        public NullExecutorData(string name) : base(name, typeof(MS.Services.Executors.NullExecutor)) { }
    }

    public class NullExecutorAssembler : OB.IAssembler<IExecutor, ExecutorData>
    {
        public IExecutor Assemble(Microsoft.Practices.ObjectBuilder2.IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, OB.ConfigurationReflectionCache reflectionCache)
        {
            // Ignores the context, configuration and source; every build returns a new
            // NullExecutor constructed with null.
            return new MS.Services.Executors.NullExecutor(null);
        }
    }
}
