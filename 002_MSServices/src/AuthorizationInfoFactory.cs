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
        /// <param name="spd">ServiceProviderData</param>
        /// <param name="parameters">Parameters necessaries for the configuration of the AuthorizationInfo</param>
        /// <returns>AuthorizationInfo object</returns>
        public static IAuthorizationInfo Create(ServiceProviderData spd, Hashtable parameters)
        {
            string aiName = spd.AuthorizationInfoProviderName;
            // The provider name is expected as "Assembly, Type name"; without a comma, idx is -1
            // and Substring throws.
            int idx = aiName.IndexOf(',');
            string assemblyName = aiName.Substring(0, idx);
            // This skips the comma and exactly one following space, e.g. "Asm, Ns.Type" gives
            // "Ns.Type".
            aiName = aiName.Substring(idx + 2);
            ObjectHandle oh = Activator.CreateInstance(aiName,assemblyName);
            IAuthorizationInfo authorizationInfo;
            if (oh != null)
            {
                authorizationInfo = oh.Unwrap() as IAuthorizationInfo;
                if (authorizationInfo == null) throw new AuthorizationInfoCreationException(aiName, null);
                // A role provider name the caller supplied is kept; the service default is added
                // only when none is present.
                if(parameters.ContainsKey("ROLEPROVIDERNAME")==false)
                  parameters.Add("ROLEPROVIDERNAME", spd.UserRolesProviderName);
                authorizationInfo.Init(parameters);
            }
            else
                throw new AuthorizationInfoCreationException(aiName, null);
            return authorizationInfo;
        }
    }
}
