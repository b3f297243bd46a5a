/*
 * Describes named .NET source code with its language and references.
 */
namespace MS.Services
{
	public interface IDotNetCodeData
	{
		string Code {get;}
		LanguageEnum Language {get;}
		string References {get;}
		string Name {get;}
	}
}
