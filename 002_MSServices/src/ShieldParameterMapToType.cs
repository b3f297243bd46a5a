/*
 * Sources a shield parameter can map to; AtomParameter is the default.
 */
namespace MS.Services
{
	public enum ShieldParameterMapToType
	{
		AtomParameter,
		Header,
		Cookie,
		Credential,
		StaticValue
	}
}
