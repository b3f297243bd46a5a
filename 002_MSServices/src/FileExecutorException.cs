using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when file could not be executed by the FileExecutor
	/// </summary>
	public class FileExecutorException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="fileName">file name ocurred the problem</param>
      /// <param name="message">message about the problem</param>
	   /// <param name="ex">Exception being thrown</param>
	   public FileExecutorException( string fileName, string message, Exception ex) : base(200,
         Resources.FileExecutorExceptionStatusText, Resources.FileExecutorExceptionID, 
         string.Format(Resources.FileExecutorException, fileName, message), ex)
	   {
	   }

		#endregion Constructors
   }
}
