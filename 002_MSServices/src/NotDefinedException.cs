using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// The specified shield was not defined
	/// </summary>
	public class NotDefinedException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="name">shield name that was thrown the exception</param>
	   /// <param name="ex">Exception being thrown</param>
	   public NotDefinedException( string name, Exception ex) : base(200,
         Resources.NotDefinedExceptionStatusText, Resources.NotDefinedExceptionID, 
         string.Format(Resources.NotDefinedException, name), ex)
	   {
	   }

      #endregion Constructors
   }
}
