using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when validator execution.
	/// </summary>
	public class ValidatorExecutionException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="atomName">Atom that used the executor</param>
      /// <param name="parameterName">parameter that the validator atomData was trying execute its action</param>
      /// <param name="validatorName">Name of the validator that ocurred exception</param>
	   /// <param name="ex">Exception being thrown</param>
	   public ValidatorExecutionException( string atomName, string parameterName, string validatorName, Exception ex) : base(200,
         Resources.ValidatorExecutionExceptionStatusText, Resources.ValidatorExecutionExceptionID, 
         string.Format(Resources.ValidatorExecutionException, atomName, parameterName, validatorName), ex)
	   {
	   }

		#endregion Constructors
   }
}
