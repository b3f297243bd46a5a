/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves. Written from the callers in this repository: the configuration sources
 * that hand out sections, read from the application's configuration (web.config under ASP.NET) or
 * from a named .config file, through System.Configuration.
 */
using System;
using System.Configuration;
using System.IO;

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

	/// <summary>A named .config file; a relative path is taken from the application's base folder.</summary>
	public class FileConfigurationSource : IConfigurationSource
	{
		readonly System.Configuration.Configuration configuration;

		public FileConfigurationSource(string configurationFilepath)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configurationFilepath);
			if (!File.Exists(path))
				throw new FileNotFoundException("The configuration file does not exist.", path);
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = path;
			configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		}

		public ConfigurationSection GetSection(string sectionName)
		{
			return configuration.GetSection(sectionName);
		}
	}
}
