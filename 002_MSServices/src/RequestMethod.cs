/*
 * Post and Get; Post is zero, so it is the default.
 */
namespace MS.Services
{
	public enum RequestMethod
	{
		Post,
		Get
	}
}
