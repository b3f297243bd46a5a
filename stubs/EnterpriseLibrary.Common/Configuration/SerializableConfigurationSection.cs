/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves: the base class of the project's configuration sections. Loading from and
 * saving to .config files is System.Configuration's own ConfigurationSection behaviour.
 */
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	public class SerializableConfigurationSection : ConfigurationSection
	{
	}
}
