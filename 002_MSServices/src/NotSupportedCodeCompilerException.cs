using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when compiler is not found by CompilerManager due to a non-supported language for code compilation.
	/// </summary>
	public class NotSupportedCodeCompilerException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="executorName">Executor that was called</param>
      /// <param name="language">Language tested that isn't supported</param>
	   /// <param name="ex">Exception being thrown</param>
	   public NotSupportedCodeCompilerException( string executorName, LanguageEnum language, Exception ex) : base(200,
         Resources.NotSupportedCodeCompilerExceptionStatusText, Resources.NotSupportedCodeCompilerExceptionID, 
         string.Format(Resources.NotSupportedCodeCompilerException, executorName, language), ex)
	   {
	   }

		#endregion Constructors
   }
}
