/*
 * Stand-in for Enterprise Library 4.x Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no
 * registry serves. Written from the callers in this repository: adds the current thread's identity to
 * a log entry's extended properties.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.ExtraInformation
{
	public class ManagedSecurityContextInformationProvider
	{
		public void PopulateDictionary(IDictionary<string, object> dict)
		{
			IIdentity identity = Thread.CurrentPrincipal.Identity;
			dict.Add("AuthenticationType", identity.AuthenticationType);
			dict.Add("IdentityName", identity.Name);
			dict.Add("IsAuthenticated", identity.IsAuthenticated);
		}
	}
}
