/*
 * Stand-in for Enterprise Library 4.x Cryptography (Microsoft.Practices.EnterpriseLibrary.Security.Cryptography),
 * which no registry serves. Written from the callers in this repository: the configuration section of
 * the symmetric providers, each a framework algorithm with its key (Base64) kept in the configuration.
 *
 *   <section name="securityCryptographyConfiguration"
 *            type="Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.CryptographySettings, Microsoft.Practices.EnterpriseLibrary.Security.Cryptography" />
 *   <securityCryptographyConfiguration>
 *     <symmetricCryptoProviders>
 *       <add name="RijndaelManaged" algorithmType="System.Security.Cryptography.RijndaelManaged" key="(Base64 of 16, 24 or 32 bytes)" />
 *     </symmetricCryptoProviders>
 *   </securityCryptographyConfiguration>
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration
{
	public class CryptographySettings : SerializableConfigurationSection
	{
		public const string SectionName = "securityCryptographyConfiguration";
		const string symmetricCryptoProvidersProperty = "symmetricCryptoProviders";

		[ConfigurationProperty(symmetricCryptoProvidersProperty, IsRequired = true)]
		public NamedElementCollection<SymmetricProviderData> SymmetricCryptoProviders
		{
			get { return (NamedElementCollection<SymmetricProviderData>)this[symmetricCryptoProvidersProperty]; }
		}
	}

	/// <summary>A symmetric provider: the algorithm's class and its key.</summary>
	public class SymmetricProviderData : NamedConfigurationElement
	{
		const string algorithmTypeProperty = "algorithmType";
		const string keyProperty = "key";

		public SymmetricProviderData()
		{
		}

		public SymmetricProviderData(string name, string algorithmType, string key)
			: base(name)
		{
			AlgorithmType = algorithmType;
			Key = key;
		}

		/// <summary>The name of a SymmetricAlgorithm class (assembly-qualified unless it is in mscorlib).</summary>
		[ConfigurationProperty(algorithmTypeProperty, IsRequired = true)]
		public string AlgorithmType
		{
			get { return (string)this[algorithmTypeProperty]; }
			set { this[algorithmTypeProperty] = value; }
		}

		/// <summary>The key, in Base64.</summary>
		[ConfigurationProperty(keyProperty, IsRequired = true)]
		public string Key
		{
			get { return (string)this[keyProperty]; }
			set { this[keyProperty] = value; }
		}
	}
}
