using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when SAVES sdk assembly occured exception on execution.
	/// </summary>
	public class ExecutorExecutionException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="atomName">Atom that executed the executor</param>
	   /// <param name="ex">Exception being thrown</param>
	   public ExecutorExecutionException( string atomName, Exception ex) : base(200,
         Resources.ExecutorExecutionExceptionStatusText, Resources.ExecutorExecutionExceptionID, 
         string.Format(Resources.ExecutorExecutionException, atomName), ex)
	   {
	   }

      #endregion Constructors
   }
}
