using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when shield can't create the AuthorizationInfo instance
	/// </summary>
	public class AuthorizationInfoCreationException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="authorizationInfoName">AuthorizationInfo name that could not be created</param>
	   /// <param name="ex">Exception being thrown</param>
	   public AuthorizationInfoCreationException( string authorizationInfoName, Exception ex) : base(200,
         Resources.AuthorizationInfoCreationExceptionStatusText, Resources.AuthorizationInfoCreationExceptionID, 
         string.Format(Resources.AuthorizationInfoCreationException, authorizationInfoName), ex)
	   {
	   }

		#endregion Constructors
   }
}
