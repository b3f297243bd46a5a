/*
 * Source languages C#, Visual Basic and JScript; CSharp is the default.
 */
namespace MS.Services
{
	public enum LanguageEnum
	{
		CSharp,
		VisualBasic,
		JScript
	}
}
