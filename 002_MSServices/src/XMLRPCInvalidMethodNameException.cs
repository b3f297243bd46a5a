using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Invalid method name in XML-RPC request.
	/// </summary>
	public class XMLRPCInvalidMethodNameException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="methodName">Method called</param>
	   /// <param name="ex">Exception being thrown</param>
	   public XMLRPCInvalidMethodNameException( string methodName, Exception ex) : base(200,
         Resources.XMLRPCInvalidMethodNameExceptionStatusText, Resources.XMLRPCInvalidMethodNameExceptionID, 
         string.Format(Resources.XMLRPCInvalidMethodNameException, methodName), ex)
	   {
	   }

		#endregion Constructors
   }
}
