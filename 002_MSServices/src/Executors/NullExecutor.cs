/*
 * An executor that does nothing: the attribute ties it to NullExecutorData, and both its
 * constructor and Execute ignore their arguments.
 */
namespace MS.Services.Executors
{
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
    using MS.Services.Configuration;
    using MS.Services.Configuration.Executors;

    [ConfigurationElementType(typeof(NullExecutorData))]
    public class NullExecutor : BaseExecutor
    {
        public NullExecutor(NullExecutorData executorData)
        {
        }

        /// <summary>
        /// Returns at once, leaving the atom, context and generator untouched.
        /// </summary>
        public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
        {
        }
    }
}
