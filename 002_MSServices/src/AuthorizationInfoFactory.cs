using System;
using System.Collections;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Properties;
using System.Runtime.Remoting;

namespace MS.Services
{
    /// <summary>
    /// Factory to use for the creation of AuthorizationInfo Objects
    /// </summary>
    public static class AuthorizationInfoFactory
    {
        /// <summary>
        /// Create the AuthorizationInfo object
        /// </summary>
        /// <param name="serviceProviderData">ServiceProviderData</param>
        /// <param name="parameters">Parameters necessaries for the configuration of the AuthorizationInfo</param>
        /// <returns>AuthorizationInfo object</returns>
        public static IAuthorizationInfo Create(ServiceProviderData serviceProviderData, Hashtable parameters)
        {
            string aiName = serviceProviderData.AuthorizationInfoProviderName;
            // The provider name is "Type name, Assembly", as the designer writes it: the part before
            // the comma goes to CreateInstance as the type and the part after it as the assembly.
            int idx = aiName.IndexOf(',');
            if (idx < 0) throw new AuthorizationInfoCreationException(aiName, null);
            string typeName = aiName.Substring(0, idx);
            // This skips the comma and any spaces, e.g. "Ns.Type, Asm" gives "Asm".
            aiName = aiName.Substring(idx + 1).Trim();
            ObjectHandle handle = Activator.CreateInstance(aiName,typeName);
            IAuthorizationInfo authorizationInfo;
            if (handle != null)
            {
                authorizationInfo = handle.Unwrap() as IAuthorizationInfo;
                if (authorizationInfo == null) throw new AuthorizationInfoCreationException(aiName, null);
                // A role provider name the caller supplied is kept; the service default is added
                // only when none is present.
                if(parameters.ContainsKey("ROLEPROVIDERNAME")==false)
                  parameters.Add("ROLEPROVIDERNAME", serviceProviderData.UserRolesProviderName);
                authorizationInfo.Init(parameters);
            }
            else
                throw new AuthorizationInfoCreationException(aiName, null);
            return authorizationInfo;
        }
    }
}
