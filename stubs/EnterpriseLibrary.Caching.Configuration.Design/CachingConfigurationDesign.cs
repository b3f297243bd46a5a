// Stand-in for Enterprise Library's caching block design nodes (a configuration console plug-in),
// written from the calls that the plug-ins in this repository make: the file's cache managers as nodes
// that other nodes reference, written back on save.
using System;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

[assembly: ConfigurationDesignManager(typeof(CachingConfigurationDesignManager))]

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design
{
    /// <summary>The cachingConfiguration section: its cache managers.</summary>
    public sealed class CacheManagerCollectionNode : ConfigurationSectionNode
    {
        public CacheManagerCollectionNode() : base("Cache Managers")
        {
        }

        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
        }
    }

    /// <summary>
    /// Only the manager's name is shown and written back. Enterprise Library's cache manager node
    /// also carries expiration polling, scavenging limits and a backing store.
    /// </summary>
    public sealed class CacheManagerNode : ConfigurationNode
    {
        private readonly CacheManagerData data;

        public CacheManagerNode() : this(new CacheManagerData("Cache Manager"))
        {
        }

        public CacheManagerNode(CacheManagerData data) : base(data.Name)
        {
            this.data = data;
        }

        /// <summary>The cache manager's settings, under the node's current name.</summary>
        [Browsable(false)]
        public CacheManagerData CacheManagerData
        {
            get
            {
                data.Name = Name;
                return data;
            }
        }
    }

    public class CachingConfigurationDesignManager : ConfigurationDesignManager
    {
        public override void Register(IServiceProvider serviceProvider)
        {
            new CachingCommandRegistrar(serviceProvider).Register();
        }

        protected override void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
            CacheManagerSettings settings = section as CacheManagerSettings;
            if (settings == null) return;
            CacheManagerCollectionNode collectionNode = new CacheManagerCollectionNode();
            foreach (CacheManagerData data in settings.CacheManagers) collectionNode.AddNode(new CacheManagerNode(data));
            SetProtectionProvider(section, collectionNode);
            rootNode.AddNode(collectionNode);
        }

        protected override ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider)
        {
            ConfigurationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            CacheManagerCollectionNode node = (CacheManagerCollectionNode)rootNode.Hierarchy.FindNodeByType(rootNode, typeof(CacheManagerCollectionNode));
            CacheManagerSettings settings = null;
            if (node != null)
            {
                settings = new CacheManagerSettings();
                foreach (CacheManagerNode managerNode in node.Hierarchy.FindNodesByType(node, typeof(CacheManagerNode)))
                    settings.CacheManagers.Add(managerNode.CacheManagerData);
            }
            return new ConfigurationSectionInfo(node, settings, CacheManagerSettings.SectionName, GetProtectionProviderName(node));
        }
    }

    internal class CachingCommandRegistrar : CommandRegistrar
    {
        public CachingCommandRegistrar(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public override void Register()
        {
            // Only the section and cache manager commands are registered. There are no backing
            // store nodes here, unlike Enterprise Library's caching design.
            AddSingleChildNodeCommand("Caching", "Add the caching section", typeof(CacheManagerCollectionNode), typeof(ConfigurationApplicationNode));
            AddDefaultCommands(typeof(CacheManagerCollectionNode));
            AddMultipleChildNodeCommand("Cache Manager", "Add a cache manager", typeof(CacheManagerNode), typeof(CacheManagerCollectionNode));
            AddDefaultCommands(typeof(CacheManagerNode));
        }
    }
}
