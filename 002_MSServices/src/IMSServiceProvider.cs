/*
 * Service provider contract. It combines read-only settings (default service, compression,
 * namespace, cache manager, basic authentication, encryption and credential provider names) with
 * write-only atom and service selectors. Its operations execute, log, log in, write tickets or
 * exceptions, return definition generators and build authorization info.
 */
using System;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services 
{
	public interface IMSServiceProvider
	{
		string DefaultServiceName {get;}
		bool EnableCompression {get;}
		string TargetNamespace {get;}
		string Atom {set;}
		string Service {set;}
		string CacheManagerName {get;}
		bool UseBasicAuthentication {get;}
		string SymmetricEncryptionName {get;}
		string CredentialInfoProvider {get;}
		string CredentialInfoProviderDatabase {get;}

		void Execute(IBriteZaContext context);
		IDefinitionGenerator GetDefinitionGenerator(string definitionGeneratorName);
		void Login(IBriteZaContext context);
		void WriteTicket(IBriteZaContext context, string ticket);
		void WriteException(IBriteZaContext context, Exception ex);
		void Log(IBriteZaContext context);
		IAuthorizationInfo GetAuthorizationInfo(System.Collections.Hashtable authorizationInfoParameters);
	}
}
