using System;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Shields
{
    /// <summary>
    /// Abstract base class for Shield
    /// </summary>
    public abstract class BaseShield : IShield, IDisposable
    {
        /// <summary>
        /// Protect method
        /// </summary>
        public abstract void Protect(String[][] parameters, String serviceName, String atomName, String shieldName, String cacheName, IBriteZaContext context);

        /// <summary>
        /// Returns the collections of shield's parameters.
        /// </summary>
        public abstract NamedElementCollection<ShieldParameterData> Parameters
        {
            get;
        }

        #region IDisposable Members

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~BaseShield() {
            // The finalizer passes false so that overrides release only unmanaged state, since
            // other managed objects may already be finalized.
            Dispose(false);
        }

        /// <summary>
        /// Disposes acquired resources.
        /// </summary>
        public void Dispose() {
            // Disposing explicitly passes true and then suppresses finalization, so cleanup runs
            // once and the finalizer never repeats it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base releases nothing; derived shields override this and should call the base
        /// implementation.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        }
        #endregion

    }
}
