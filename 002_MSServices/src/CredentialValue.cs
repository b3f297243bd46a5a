/*
 * Three credential value kinds; Empty has value zero and is the default.
 */
namespace MS.Services
{
	public enum CredentialValue
	{
		Empty,
		UserName,
		Password
	}
}
