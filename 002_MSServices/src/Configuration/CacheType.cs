/*
 * Four cache kinds; Generator has value zero and is the default.
 */
namespace MS.Services.Configuration
{
	public enum CacheType
	{
		Generator,
		Parameter,
		TimeSpan,
		Expires
	}
}
