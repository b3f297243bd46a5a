/*
 * Contract for a caller's authorization state. It is initialized from a parameter table and
 * exposes credentials, roles, a ticket and the last access time.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace MS.Services
{
	public interface IAuthorizationInfo
	{
		void Init(System.Collections.Hashtable parameters);
		string GetTicket();
		bool Authorized {get; set;}
		string UserName {get;}
		string Password {get;}
		string MachineId {get;}
		string[] Roles {get; set;}
		DateTime LastAccessed {get;}
		bool HasRole(string roleName);
		StringDictionary CredentialData {get;}
	}
}
