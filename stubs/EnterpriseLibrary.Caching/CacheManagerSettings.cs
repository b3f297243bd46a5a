/*
 * Stand-in for Enterprise Library 4.x Caching (Microsoft.Practices.EnterpriseLibrary.Caching), which no
 * registry serves. Written from the callers in this repository: the configuration section that names
 * the application's cache managers.
 *
 *   <section name="cachingConfiguration"
 *            type="Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.CacheManagerSettings, Microsoft.Practices.EnterpriseLibrary.Caching" />
 *   <cachingConfiguration>
 *     <cacheManagers>
 *       <add name="Cache Manager" />
 *     </cacheManagers>
 *   </cachingConfiguration>
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Configuration
{
	public class CacheManagerSettings : SerializableConfigurationSection
	{
		public const string SectionName = "cachingConfiguration";
		const string cacheManagersProperty = "cacheManagers";

		[ConfigurationProperty(cacheManagersProperty, IsRequired = true)]
		public NamedElementCollection<CacheManagerData> CacheManagers
		{
			get { return (NamedElementCollection<CacheManagerData>)this[cacheManagersProperty]; }
		}
	}

	/// <summary>One cache manager, by name.</summary>
	public class CacheManagerData : NamedConfigurationElement
	{
		public CacheManagerData()
		{
		}

		public CacheManagerData(string name)
			: base(name)
		{
		}
	}
}
