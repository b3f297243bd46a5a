/*
 * Base type for providers that turn user, password, service and database names into a
 * StringDictionary of credential data.
 */
namespace MS.Services
{
    using System.Collections.Specialized;

    using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography;

    public abstract class MSCredentialInfoProvider : IMSCredentialInfoProvider
    {
        public abstract StringDictionary Data(string UserName, string Password, string ServiceName,
                                        string DatabaseName);
    }
}
