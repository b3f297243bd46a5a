/*
 * Internal constant holding the string MS.Services, visible only inside this assembly.
 */
namespace MS.Services
{
	public struct Constants
	{
		internal const string Ns = "MS.Services";
	}
}
