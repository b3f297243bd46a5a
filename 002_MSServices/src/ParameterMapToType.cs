/*
 * Possible sources for a parameter value; Empty, value zero, is the default.
 */
namespace MS.Services
{
	public enum ParameterMapToType
	{
		Empty,
		Header,
		Cookie,
		Credential,
		StaticValue
	}
}
