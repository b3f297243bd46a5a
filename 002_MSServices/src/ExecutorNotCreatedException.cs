using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when SAVES sdk assembly can't be executed.
	/// </summary>
	public class ExecutorNotCreatedException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="assemblyName">executor assembly/name</param>
      /// <param name="className">executor class</param>
	   /// <param name="ex">Exception being thrown</param>
	   public ExecutorNotCreatedException( string assemblyName, string className, Exception ex) : base(200,
         Resources.ExecutorNotCreatedExceptionStatusText, Resources.ExecutorNotCreatedExceptionID, 
         string.Format(Resources.ExecutorNotCreatedException, assemblyName, className), ex)
	   {
	   }

		#endregion Constructors
   }
}
