/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves. Written from the callers in this repository: the configuration sources
 * that hand out sections, read from the application's configuration (web.config under ASP.NET)
 * through System.Configuration.
 */
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	/// <summary>Hands out configuration sections by name.</summary>
	public interface IConfigurationSource
	{
		ConfigurationSection GetSection(string sectionName);
	}

	/// <summary>The application's own configuration (app.config, or web.config under ASP.NET).</summary>
	public class SystemConfigurationSource : IConfigurationSource
	{
		public ConfigurationSection GetSection(string sectionName)
		{
			return ConfigurationManager.GetSection(sectionName) as ConfigurationSection;
		}
	}
}
