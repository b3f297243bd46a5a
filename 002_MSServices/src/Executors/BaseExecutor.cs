/*
 * Abstract base for executors: it keeps the current atom, service and cache names as plain
 * settable strings and leaves Execute to subclasses. Disposal follows the standard pattern, with
 * both Dispose and the finalizer calling the overridable Dispose(bool).
 */
using System;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;

namespace MS.Services.Executors
{
   /// <summary>
   /// Base executor for Executors
   /// </summary>
   public abstract class BaseExecutor : IExecutor, IDisposable
   {
      private string currentAtom;
      private string currentService;
      private string currentCache;

      #region IDisposable Members

      public void Dispose()
      {
         Dispose( true );
         // Once Dispose(true) has run, suppressing finalization stops the finalizer from calling
         // Dispose(false) later.
         GC.SuppressFinalize( this );
      }

      protected virtual void Dispose( bool disposing)
      {
      }

      ~BaseExecutor()
      {
         // Passing false tells overrides that the call comes from the finalizer rather than from
         // Dispose.
         Dispose( false );
      }

      #endregion

      #region IExecutor Members

      public string CurrentAtom
      {
         get
         {
            return currentAtom;
         }
         set
         {
            currentAtom = value;
         }
      }

      public string CurrentCache
      {
         get
         {
            return currentCache;
         }
         set
         {
            currentCache = value;
         }
      }

      public string CurrentService
      {
         get
         {
            return currentService;
         }
         set
         {
            currentService = value;
         }
      }

      public abstract void Execute( AtomData atom, IBriteZaContext context, IGenerator generator);

      #endregion
   }
}
