using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when the XML could not be executed by the XMLExecutor
	/// </summary>
	public class XMLExecutorException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="xmlName">XML name ocurred the problem</param>
      /// <param name="message">message about the problem</param>
	   /// <param name="ex">Exception being thrown</param>
	   public XMLExecutorException( string xmlName, string message, Exception ex) : base(200,
         Resources.XMLExecutorExceptionStatusText, Resources.XMLExecutorExceptionID, 
         string.Format(Resources.XMLExecutorException, xmlName, message), ex)
	   {
	   }

		#endregion Constructors
   }
}
