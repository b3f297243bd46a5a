using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when the compiler fails to compile the code.
	/// </summary>
	public class CompilerCompileException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="executorName">Executor that was called</param>
      /// <param name="output">Compiler output</param>
	   /// <param name="ex">Exception being thrown</param>
	   public CompilerCompileException( string executorName, string output, Exception ex) : base(200,
         Resources.CompilerCompileExceptionStatusText, Resources.CompilerCompileExceptionID, 
         string.Format(Resources.CompilerCompileException, executorName, output), ex)
	   {
	   }

		#endregion Constructors
   }
}
