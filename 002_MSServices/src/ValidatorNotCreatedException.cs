using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when validator is not created.
	/// </summary>
	public class ValidatorNotCreatedException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="atomName">Atom that used the executor</param>
      /// <param name="parameterName">parameter that the validator atomData was trying execute its action</param>
      /// <param name="validatorName">Name of the validator that ocurred exception</param>
	   /// <param name="ex">Exception being thrown</param>
	   public ValidatorNotCreatedException( string atomName, string parameterName, string validatorName, Exception ex) : base(200,
         Resources.ValidatorNotCreatedExceptionStatusText, Resources.ValidatorNotCreatedExceptionID, 
         string.Format(Resources.ValidatorNotCreatedException, atomName, parameterName, validatorName), ex)
	   {
	   }

		#endregion Constructors
   }
}
