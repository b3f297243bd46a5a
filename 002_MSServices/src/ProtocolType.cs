/*
 * Members are lowercase http and https, so ToString gives the scheme text.
 */
namespace MS.Services
{
	public enum ProtocolType
	{
		http,
		https
	}
}
