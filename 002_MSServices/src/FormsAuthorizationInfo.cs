/*
 * Authorizes a forms-authenticated ASP.NET user for the service host. Init must run first, because
 * every other member reads the HttpContext and services context it stores. Roles and credential
 * data are looked up lazily: first in this instance or the ASP.NET session (keys MSS_ROLES and
 * MSS_CREDENTIALDATA), then through a role provider or a credential provider, and the result is
 * written back to the session. The credential provider object is built by reflection from a
 * configured type string and shared through an Enterprise Library cache.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Web;
using System.Web.Security;

using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace MS.Services
{
	public class FormsAuthorizationInfo : IAuthorizationInfo
	{
		private HttpContext httpContext;
		private IBriteZaContext context;
		private string roleProviderName;

		/// <summary>
		/// Per-instance copy of the roles, checked before the session so repeated reads on one
		/// request do no lookups.
		/// </summary>
		private string[] sessionRoles = null;

		#region Public Properties

		/// <summary>
		/// Builds the provider from a string of the form "TypeName, AssemblyName" and keeps it in
		/// the named cache under "Credential:" plus that string, so later calls with the same
		/// configuration reuse one instance. It returns null when no provider is configured or the
		/// string has no comma.
		/// </summary>
		private IMSCredentialInfoProvider CredentialInfoProvider
		{
			get
			{
				if (string.IsNullOrEmpty(context.ServiceProvider.CredentialInfoProvider))
					return null;

				IMSCredentialInfoProvider credentialInfoProvider = null;
				ICacheManager cacheManager = CacheFactory.GetCacheManager(context.CacheName);
				string key = string.Format("Credential:{0}", context.ServiceProvider.CredentialInfoProvider);
				if(!cacheManager.Contains(key))
				{
					int separator = context.ServiceProvider.CredentialInfoProvider.IndexOf(',');
					if(separator < 0)
						return null;

					string typeName = context.ServiceProvider.CredentialInfoProvider.Substring(0, separator);
					// Skips the comma and any spaces: "A.B, C" has its comma at index 3, giving type
					// "A.B" and assembly "C".
					string assemblyName = context.ServiceProvider.CredentialInfoProvider.Substring(separator + 1).Trim();

					ObjectHandle handle = Activator.CreateInstance(assemblyName, typeName);
					if (handle != null)
					{
						credentialInfoProvider = handle.Unwrap() as IMSCredentialInfoProvider;
						cacheManager.Add(key, credentialInfoProvider);
					}

					return credentialInfoProvider;
				}
				// Reached when an earlier call already stored the instance, which is then shared
				// by every caller using the same cache name and provider string.
				return cacheManager[key] as IMSCredentialInfoProvider;
			}
		}

		#endregion
		
		#region IAuthorizationInfo Members

		public void Init(Hashtable parameters)
		{
			if(parameters == null)
				throw new AuthorizationInfoParameterException("Can not be null!", null);
		
			context = parameters["MSCONTEXT"] as IBriteZaContext;
			if(context == null)
				throw new AuthorizationInfoParameterException("Context Can not be null!", null);

			httpContext = parameters["HTTPCONTEXT"] as HttpContext;
			if(httpContext == null)
				throw new AuthorizationInfoParameterException("HttpContext Can not be null!", null);

			// Taken from the identity at Init time; the setter can change it later.
			Authorized = httpContext.User.Identity.IsAuthenticated;
			LastAccessed = new DateTime(0);
			// The roles of an earlier request of the session stay under MSS_ROLES; without them the
			// Roles getter asks the role provider.
			sessionRoles = null;

			// Optional; when missing or empty, the Roles getter has no provider to ask and yields
			// an empty array.
			roleProviderName = parameters["ROLEPROVIDERNAME"] as string;
        }

		public bool HasRole(string role)
		{
			// Plain == comparison, so matching is ordinal and case-sensitive; each call reads
			// Roles, which may trigger a lookup.
			for(int i=0; i<Roles.Length; i++)
				if(Roles[i] == role)
					return true;

			return false;
		}

		public string GetTicket()
		{
			return "";
		}

		public string MachineId
		{
			get { return ""; }
		}

		public bool Authorized { get; set; }

		public string UserName
		{
			get { return httpContext.User.Identity.Name; }
		}

		public string Password
		{
			get { return ""; }
		}

		public string[] Roles
		{
			get
			{
				if(sessionRoles != null)
					return sessionRoles;

				if(httpContext.Session != null)
				{
					sessionRoles = httpContext.Session["MSS_ROLES"] as string[];
					if (sessionRoles != null)
						return sessionRoles;
				}

				// This empty array is returned without being cached.
				if(string.IsNullOrEmpty(roleProviderName))
					return new string[0];

				RoleProvider roleProvider = Helper.GetRoleProvider(roleProviderName);
				// Only reached when neither the field nor the session held roles; the result goes
				// to both, so with a session the provider is asked once per session.
				sessionRoles = roleProvider.GetRolesForUser(UserName);

				if(httpContext.Session != null)
				{
					httpContext.Session["MSS_ROLES"] = sessionRoles;
				}

				return sessionRoles;
			}
			set
			{
				if(httpContext.Session != null)
				{
					httpContext.Session["MSS_ROLES"] = value;
				}
			}
		}
		public DateTime LastAccessed { get; private set; }

		public StringDictionary CredentialData
		{
			get
			{
				if (httpContext.Session != null)
				{
					StringDictionary ret = httpContext.Session["MSS_CREDENTIALDATA"] as StringDictionary;
					if (ret != null)
						return ret;
				}

				IMSCredentialInfoProvider provider = CredentialInfoProvider;
				// The provider receives an empty password plus the service name and the configured
				// database; a null result is replaced by an empty dictionary.
				StringDictionary result = provider != null ? provider.Data(UserName, "", context.ServiceName, context.ServiceProvider.CredentialInfoProviderDatabase) : null;
				if (result == null)
				{
					result = new StringDictionary();
				}

				// Without a session nothing is cached, so the provider is consulted on every read.
				if (httpContext.Session != null)
				{
					httpContext.Session["MSS_CREDENTIALDATA"] = result;
				}

				return result;
			}
		}
		#endregion
	}
}
