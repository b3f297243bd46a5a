/*
 * SOAP version choices, with None as the zero default.
 */
namespace MS.Services
{
	public enum SoapVersion
	{
		None,
		v1_1,
		v1_2
	}
}
