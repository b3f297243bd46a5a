// Stand-in for Enterprise Library's data block design nodes (a configuration console plug-in), written
// from the calls that the plug-ins in this repository make: the file's connectionStrings section as
// nodes that other nodes reference, written back on save.
using System;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

[assembly: ConfigurationDesignManager(typeof(DataConfigurationDesignManager))]

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design
{
    /// <summary>The ADO.NET provider a connection uses.</summary>
    public interface IDatabaseProviderName
    {
        string DatabaseProviderName { get; }
    }

    public sealed class ConnectionStringsSectionNode : ConfigurationSectionNode
    {
        public ConnectionStringsSectionNode() : base("Connection Strings")
        {
        }

        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
        }
    }

    public sealed class ConnectionStringSettingsNode : ConfigurationNode, IDatabaseProviderName
    {
        private string connectionString;
        private string providerName;

        public ConnectionStringSettingsNode()
            : this(new ConnectionStringSettings("Connection String", "Data Source=localhost;Integrated Security=True", "System.Data.SqlClient"))
        {
        }

        public ConnectionStringSettingsNode(ConnectionStringSettings settings) : base(settings.Name)
        {
            connectionString = settings.ConnectionString;
            providerName = settings.ProviderName;
        }

        [Required]
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        [Required]
        public string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }

        string IDatabaseProviderName.DatabaseProviderName
        {
            get { return providerName; }
        }

        [Browsable(false)]
        public ConnectionStringSettings ConnectionStringSettings
        {
            get { return new ConnectionStringSettings(Name, connectionString, providerName); }
        }
    }

    /// <summary>Opens and saves the connectionStrings entries that the file itself declares.</summary>
    public class DataConfigurationDesignManager : ConfigurationDesignManager
    {
        private const string SectionName = "connectionStrings";

        /// <summary>
        /// Only the connectionStrings section is read and saved here. Enterprise Library's data
        /// design manager also handles the dataConfiguration section, such as the default database,
        /// which this stub neither shows nor writes back.
        /// </summary>
        public override void Register(IServiceProvider serviceProvider)
        {
            new DataCommandRegistrar(serviceProvider).Register();
        }

        protected override void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
            ConnectionStringsSection connectionStrings = section as ConnectionStringsSection;
            if (connectionStrings == null || !connectionStrings.ElementInformation.IsPresent) return;
            ConnectionStringsSectionNode sectionNode = new ConnectionStringsSectionNode();
            foreach (ConnectionStringSettings settings in connectionStrings.ConnectionStrings)
            {
                if (settings.ElementInformation.IsPresent) sectionNode.AddNode(new ConnectionStringSettingsNode(settings));
            }
            SetProtectionProvider(section, sectionNode);
            rootNode.AddNode(sectionNode);
        }

        protected override ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider)
        {
            ConfigurationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            ConnectionStringsSectionNode node = (ConnectionStringsSectionNode)rootNode.Hierarchy.FindNodeByType(rootNode, typeof(ConnectionStringsSectionNode));
            ConnectionStringsSection section = null;
            if (node != null)
            {
                section = new ConnectionStringsSection();
                foreach (ConnectionStringSettingsNode settingsNode in node.Hierarchy.FindNodesByType(node, typeof(ConnectionStringSettingsNode)))
                    section.ConnectionStrings.Add(settingsNode.ConnectionStringSettings);
            }
            return new ConfigurationSectionInfo(node, section, SectionName, GetProtectionProviderName(node));
        }
    }

    internal class DataCommandRegistrar : CommandRegistrar
    {
        public DataCommandRegistrar(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public override void Register()
        {
            AddSingleChildNodeCommand("Connection Strings", "Add the connection strings section", typeof(ConnectionStringsSectionNode), typeof(ConfigurationApplicationNode));
            AddDefaultCommands(typeof(ConnectionStringsSectionNode));
            AddMultipleChildNodeCommand("Connection String", "Add a connection string", typeof(ConnectionStringSettingsNode), typeof(ConnectionStringsSectionNode));
            AddDefaultCommands(typeof(ConnectionStringSettingsNode));
        }
    }
}
