/*
 * Stand-in for Enterprise Library 4.x Common (Microsoft.Practices.EnterpriseLibrary.Common), which no
 * registry serves: the lookups that the caching, cryptography and logging stand-ins share, a section of
 * the application's configuration and a named element in it, each failing with a configuration error
 * that names what is missing.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
	public static class SettingsLookup
	{
		public static TSection GetSection<TSection>(IConfigurationSource source, string sectionName)
			where TSection : ConfigurationSection
		{
			TSection section = source.GetSection(sectionName) as TSection;
			if (section == null)
				throw new ConfigurationErrorsException("The configuration has no " + sectionName + " section.");
			return section;
		}

		public static T GetNamed<T>(NamedElementCollection<T> elements, string name, string sectionName)
			where T : NamedConfigurationElement, new()
		{
			T element = name == null ? null : elements.Get(name);
			if (element == null)
				throw new ConfigurationErrorsException("The " + sectionName + " section has no element named '" + name + "'.");
			return element;
		}
	}
}
