/*
 * Groups the named value collections: parameter, environment, persistent and credential values,
 * plus an execution table.
 */
using System.Collections;
using System.Collections.Specialized;

namespace MS.Services
{
	public interface IParameters
	{
		NameValueCollection ParameterCollection {get;}
		NameValueCollection EnvironmentCollection {get;}
		NameValueCollection PersistentCollection {get;}
		StringDictionary CredentialCollection {get;}
		Hashtable ExecutionCollection {get;}

	}
}
