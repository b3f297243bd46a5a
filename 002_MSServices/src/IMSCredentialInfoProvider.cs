/*
 * Returns credential data as strings for a user, service and database.
 */
using System.Collections.Specialized;

namespace MS.Services
{
	public interface IMSCredentialInfoProvider
	{
		StringDictionary Data(string UserName, string Password, string ServiceName, string DatabaseName);
	}
}
