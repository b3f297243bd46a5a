using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when shield can't retrieve AuthorizationInfo because of invalid parameters in the caller
	/// </summary>
	public class AuthorizationInfoParameterException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="message">Invalid parameter message</param>
	   /// <param name="ex">Exception being thrown</param>
	   public AuthorizationInfoParameterException( string message, Exception ex) : base(200,
         Resources.AuthorizationInfoParameterExceptionStatusText, Resources.AuthorizationInfoParameterExceptionID, 
         string.Format(Resources.AuthorizationInfoParameterException, message), ex)
	   {
	   }

		#endregion Constructors
   }
}
