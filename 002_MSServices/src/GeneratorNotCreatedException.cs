using System;
using MS.Services.Properties;

namespace MS.Services
{

	/// <summary>
	/// Occurs when SAVES sdk assembly can't be created.
	/// </summary>
	public class GeneratorNotCreatedException : BriteZaException
	{
      #region Constructors

      /// <summary>
	   /// * Construtor
	   /// </summary>
      /// <param name="atomName">Atom that used the generator</param>
      /// <param name="extension">Extension of the generator</param>
	   /// <param name="ex">Exception being thrown</param>
	   public GeneratorNotCreatedException( string atomName, string extension, Exception ex) : base(200,
         Resources.GeneratorNotCreatedExceptionStatusText, Resources.GeneratorNotCreatedExceptionID, 
         string.Format(Resources.GeneratorNotCreatedException, atomName, extension), ex)
	   {
	   }

		#endregion Constructors
   }
}
