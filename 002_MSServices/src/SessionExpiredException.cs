using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// The specified cache session item expired because of some shield action
	/// </summary>
	public class SessionExpiredException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="type">object name that was thrown the exception</param>
	   /// <param name="ex">Exception being thrown</param>
	   public SessionExpiredException( string type, Exception ex) : base(200,
         Resources.SessionExpiredExceptionStatusText, Resources.SessionExpiredExceptionID, 
         string.Format(Resources.SessionExpiredException, type), ex)
	   {
	   }

      #endregion Constructors
   }
}
