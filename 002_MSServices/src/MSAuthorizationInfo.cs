/*
 * Holds a caller's identity and round-trips it through an encrypted ticket. Init resets state and
 * reads the context, name, password, machine id and ticket from a hashtable. When a ticket is
 * present, Init decrypts it with the service provider's symmetric encryption setting and parses
 * it, so its values replace the name and password passed in, and the instance becomes authorized.
 * GetTicket does the reverse: it stamps the current time, refreshes the credential data from a
 * provider loaded by type name and kept in the context's cache, joins the fields, encrypts them
 * and marks the instance authorized. Init must run first, because the other members depend on the
 * context it sets.
 */
#region Using directives

using System;
using System.Web;
using System.Text;
using System.Collections;
using System.Runtime.Remoting;
using System.Collections.Specialized;

using MS.Services;
using MS.Services.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography;

#endregion

namespace MS.Services
{
	public class MSAuthorizationInfo : IAuthorizationInfo
	{
		/// <summary>
		/// The ticket layout is ticks, name, password, credential data, then one field per role,
		/// joined by newline. For example "ticks\nann\nsecret\nregion=EU\rtier=2\nadmin\neditor"
		/// gives the roles admin and editor. No value may contain these separators without shifting
		/// the fields.
		/// </summary>
		const char seperator = '\n';
		const char credentialSeperator = '\r';
		const char credentialFieldSeperator = '=';

		private IBriteZaContext context;
		private string ticket;
		string username;
		string password;
		string[] roles;
		string machineId;
		bool authorized = false;
		DateTime lastAccessed;
		StringDictionary credentialData;

		public MSAuthorizationInfo()
		{
		}

		/// <summary>
		/// The setting has the form "TypeName, AssemblyName", and only the assembly part is
		/// trimmed. This returns null when no setting exists or the setting has no comma. The cache
		/// key includes the whole setting, so each distinct setting gets its own cached instance.
		/// </summary>
		private IMSCredentialInfoProvider CredentialInfoProvider
		{
			get
			{
				if (string.IsNullOrEmpty(context.ServiceProvider.CredentialInfoProvider)) return null;

                IMSCredentialInfoProvider credentialInfoProvider = null;

				ICacheManager cacheManager = CacheFactory.GetCacheManager(context.CacheName);
				string key = string.Format("Credential:{0}", context.ServiceProvider.CredentialInfoProvider);
				if (! cacheManager.Contains(key))
				{
					int separator = context.ServiceProvider.CredentialInfoProvider.IndexOf(',');
					if (separator < 0) return null;

					string typeName = context.ServiceProvider.CredentialInfoProvider.Substring(0, separator);
					string assemblyName = context.ServiceProvider.CredentialInfoProvider.Substring(separator + 1).Trim();

					ObjectHandle handle = Activator.CreateInstance(assemblyName, typeName);
					// A null handle caches nothing, so the next access tries to load the provider
					// again.
					if(handle != null)
					{
						credentialInfoProvider = handle.Unwrap() as IMSCredentialInfoProvider;
						cacheManager.Add(key, credentialInfoProvider);
					}
					return credentialInfoProvider;
				}
				else
				{
					return cacheManager[key] as IMSCredentialInfoProvider;
				}
			}
		} // CredentialInfoProvider

		private void ParseTicket(string ticketText)
		{
			string[] fields = ticketText.Split(seperator);
			// A non-numeric first field throws FormatException from long.Parse rather than
			// InvalidTicketException.
			if (fields.Length < 4) throw new InvalidTicketException("Auth2", null);
			lastAccessed = new DateTime(long.Parse(fields[0]));
			username = fields[1];
			password = fields[2];
			string credentialText = fields[3];
			this.ParseCredentialData(credentialText);
			// Six fields, for example, give roles from fields[4] and fields[5].
			if (fields.Length > 4)
			{
				roles = new string[fields.Length - 4];
				for (int i = 0; i < roles.Length; i++) roles[i] = fields[i + 4];
			}
			else roles = new string[0];
		}
		
		private void ParseCredentialData(string credentialText)
		{
			credentialData = new StringDictionary();

			string[] fields = credentialText.Split(credentialSeperator);
			for (int i = 0; i < fields.Length; i++)
			{
                // Entries without '=' are skipped, and the value keeps any later '=' characters. A
                // repeated key makes StringDictionary.Add throw.
                int equalsIndex = fields[i].IndexOf(credentialFieldSeperator);
				if (equalsIndex >= 0)
				{
					credentialData.Add(fields[i].Substring(0, equalsIndex), fields[i].Substring(equalsIndex + 1));
				}
			}
		} // ParseCredentialData

		#region IAuthorizationInfo Members

		public void Init(Hashtable parameters)
		{
			if (parameters == null) throw new AuthorizationInfoParameterException("Can not be null!", null);
			credentialData = null;
			// A fixed placeholder value, kept until a ticket is parsed or GetTicket runs.
			lastAccessed = new DateTime(1969, 5, 14);
			authorized = false;
			roles = new string[0];

			// A missing context only shows up once a ticket is given: the ServiceProvider access
			// then fails inside the try block and is rethrown as InvalidTicketException.
			context = parameters["MSCONTEXT"] as IBriteZaContext;
			username = (parameters["NAME"] as string) ?? "";
			password = (parameters["PASSWORD"] as string) ?? "";
			machineId = (parameters["MACHINEID"] as string) ?? "";
			ticket = (parameters["TICKET"] as string) ?? "";

			// get the roles only if there is a ticket
			if (ticket.Length > 0)
			{
				// decrypt the ticket
				string ticketText = "";
				try
				{
					ticketText = Cryptographer.DecryptSymmetric(context.ServiceProvider.SymmetricEncryptionName, ticket);
				}
				catch (Exception e)
				{
					throw new InvalidTicketException("Auth3_ErrorParseTicket", e);
				}
				// Parse errors here are not wrapped the way decryption errors are.
				this.ParseTicket(ticketText);
				authorized = true;
			}
		}

		public bool HasRole(string role)
		{
			// The match is exact and case-sensitive.
			for (int i = 0; i < roles.Length; i++) if (roles[i] == role) return true;
			return false;
		}

		public string GetTicket()
		{
			StringBuilder builder = new StringBuilder();
			
			// set the last accessed date, written into the ticket
			lastAccessed = DateTime.Now;
			builder.Append(lastAccessed.Ticks.ToString());
			builder.Append(seperator);

			builder.Append(username);
			builder.Append(seperator);
			builder.Append(password);
			builder.Append(seperator);
			// Credential data is fetched from the provider again on every call, so the data parsed
			// from an incoming ticket is replaced.
			builder.Append(this.GetCredentialData());
			for (int i = 0; i < roles.Length; i++)
			{
				builder.Append(seperator);
				builder.Append(roles[i]);
			}

			string ticketText = builder.ToString();
			ticket = Cryptographer.EncryptSymmetric(context.ServiceProvider.SymmetricEncryptionName, ticketText);
            this.authorized = true;

			return ticket;
		}

		private string GetCredentialData()
		{
			this.SetCredentialData();
			if (credentialData.Count == 0) return "";

			StringBuilder builder = new StringBuilder();
			
			foreach (DictionaryEntry entry in credentialData)
			{
				builder.Append(entry.Key);
				builder.Append(credentialFieldSeperator);
				builder.Append(entry.Value);
				builder.Append(credentialSeperator);
			}

			// Drops the trailing '\r' after the last pair.
			return builder.ToString(0, builder.Length - 1);
		}

		/// <summary>
		/// When there is no provider, or the provider returns null, this leaves an empty
		/// dictionary, so credentialData is never null after it runs.
		/// </summary>
		public void SetCredentialData()
		{
			IMSCredentialInfoProvider credentialInfoProvider = this.CredentialInfoProvider;
			this.credentialData = credentialInfoProvider != null
				? credentialInfoProvider.Data(
					username,
					password,
					context.ServiceName,
					context.ServiceProvider.CredentialInfoProviderDatabase) : null;
			if (this.credentialData == null)
			{
				this.credentialData = new StringDictionary();
			}
		}

		public string MachineId
		{
			get { return machineId; }
		}

		public bool Authorized
		{
			get { return authorized; }
			set { authorized = value; }
		}

		public string UserName
		{
			get { return username; }
		}

		public string Password
		{
			get { return password; }
		}

		public string[] Roles
		{
			get { return roles; }
			// A null array here would make HasRole and GetTicket throw when they read Length.
			set { roles = value; }
		}

		public StringDictionary CredentialData
		{
			get { return credentialData; }
		}

		public DateTime LastAccessed
		{
			get { return lastAccessed; }
		}

		#endregion
	}
}
