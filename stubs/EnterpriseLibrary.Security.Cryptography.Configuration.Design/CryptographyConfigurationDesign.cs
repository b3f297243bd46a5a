// Stand-in for Enterprise Library's cryptography block design nodes (a configuration console plug-in),
// written from the calls that the plug-ins in this repository make: the file's symmetric providers as
// nodes that other nodes reference, written back on save.
using System;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design;

[assembly: ConfigurationDesignManager(typeof(CryptographyConfigurationDesignManager))]

namespace Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design
{
    /// <summary>The securityCryptographyConfiguration section: its symmetric providers.</summary>
    public sealed class SymmetricCryptoProviderCollectionNode : ConfigurationSectionNode
    {
        public SymmetricCryptoProviderCollectionNode() : base("Symmetric Providers")
        {
        }

        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
        }
    }

    public class SymmetricAlgorithmProviderNode : ConfigurationNode
    {
        private string algorithmType;
        private string key;

        public SymmetricAlgorithmProviderNode()
            : this(new SymmetricProviderData("Symmetric Provider", "System.Security.Cryptography.RijndaelManaged", string.Empty))
        {
        }

        public SymmetricAlgorithmProviderNode(SymmetricProviderData data) : base(data.Name)
        {
            algorithmType = data.AlgorithmType;
            key = data.Key;
        }

        [Required]
        public string AlgorithmType
        {
            get { return algorithmType; }
            set { algorithmType = value; }
        }

        /// <summary>
        /// The key is plain text, read from and saved to the provider element, and Cryptographer
        /// decodes it as Base64. Enterprise Library instead keeps a symmetric provider's key in a
        /// separate DPAPI-protected key file that the provider names.
        /// </summary>
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        [Browsable(false)]
        public SymmetricProviderData SymmetricProviderData
        {
            get { return new SymmetricProviderData(Name, algorithmType, key); }
        }
    }

    public class CryptographyConfigurationDesignManager : ConfigurationDesignManager
    {
        public override void Register(IServiceProvider serviceProvider)
        {
            new CryptographyCommandRegistrar(serviceProvider).Register();
        }

        protected override void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
            CryptographySettings settings = section as CryptographySettings;
            if (settings == null) return;
            // Only symmetric providers become nodes and are saved, while Enterprise Library's
            // console also shows and saves the hash providers of this section.
            SymmetricCryptoProviderCollectionNode collectionNode = new SymmetricCryptoProviderCollectionNode();
            foreach (SymmetricProviderData data in settings.SymmetricCryptoProviders) collectionNode.AddNode(new SymmetricAlgorithmProviderNode(data));
            SetProtectionProvider(section, collectionNode);
            rootNode.AddNode(collectionNode);
        }

        protected override ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider)
        {
            ConfigurationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            SymmetricCryptoProviderCollectionNode node = (SymmetricCryptoProviderCollectionNode)rootNode.Hierarchy.FindNodeByType(rootNode, typeof(SymmetricCryptoProviderCollectionNode));
            CryptographySettings settings = null;
            if (node != null)
            {
                settings = new CryptographySettings();
                foreach (SymmetricAlgorithmProviderNode providerNode in node.Hierarchy.FindNodesByType(node, typeof(SymmetricAlgorithmProviderNode)))
                    settings.SymmetricCryptoProviders.Add(providerNode.SymmetricProviderData);
            }
            return new ConfigurationSectionInfo(node, settings, CryptographySettings.SectionName, GetProtectionProviderName(node));
        }
    }

    internal class CryptographyCommandRegistrar : CommandRegistrar
    {
        public CryptographyCommandRegistrar(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public override void Register()
        {
            AddSingleChildNodeCommand("Cryptography", "Add the cryptography section", typeof(SymmetricCryptoProviderCollectionNode), typeof(ConfigurationApplicationNode));
            AddDefaultCommands(typeof(SymmetricCryptoProviderCollectionNode));
            AddMultipleChildNodeCommand("Symmetric Provider", "Add a symmetric provider", typeof(SymmetricAlgorithmProviderNode), typeof(SymmetricCryptoProviderCollectionNode));
            AddDefaultCommands(typeof(SymmetricAlgorithmProviderNode));
        }
    }
}
