/*
 * Connects the XSLT configuration section to the designer. Register runs the node-map registrar
 * and then the command registrar. OpenCore turns a loaded XSLTManagerSettings section into a node
 * tree under the root. GetConfigurationSectionInfo does the reverse when saving: it finds the
 * settings node, rebuilds the section from it, and pairs it with the section name and protection
 * provider.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using CYVALIX.EnterpriseLibrary.XSLTManager;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    public class XSLTConfigurationDesignManager : ConfigurationDesignManager
    {
        public XSLTConfigurationDesignManager()
        {
        }

        public override void Register(IServiceProvider serviceProvider)
        {
            XSLTNodeMapRegistrar nodeMapRegistrar = new XSLTNodeMapRegistrar(serviceProvider);
            nodeMapRegistrar.Register();

            XSLTCommandRegistrar commandRegistrar = new XSLTCommandRegistrar(serviceProvider);
            commandRegistrar.Register();
        }

        protected override void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
            // A null section means the loaded file has no XSLT section, so no node is added.
            if (section != null)
            {
                XSLTManagerSettingsNodeBuilder builder = new XSLTManagerSettingsNodeBuilder(serviceProvider,
                    (XSLTManagerSettings)section);
                XSLTManagerSettingsNode settingsNode = builder.Build();

                // The section's protection provider is copied onto the node so that saving can
                // write it back through GetProtectionProviderName.
                SetProtectionProvider(section, settingsNode);

                rootNode.AddNode(settingsNode);
            }
        }

        protected override ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider)
        {
            ConfigurationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            XSLTManagerSettingsNode node = null;

            if (rootNode != null)
            {
                // Only the first settings node of that type is used, which matches the single-node
                // registration.
                node = (XSLTManagerSettingsNode)rootNode.Hierarchy.FindNodeByType(rootNode, typeof(XSLTManagerSettingsNode));
            }

            XSLTManagerSettings xsltManagerSettings = null;

            if (node != null)
            {
                XSLTManagerSettingsBuilder builder = new XSLTManagerSettingsBuilder(serviceProvider, node);
                xsltManagerSettings = builder.Build();
            }

            // With no settings node, both node and settings stay null, and the info returned is
            // (null, null, "XSLTManagerConfiguration", provider).
            string protectionProvider = GetProtectionProviderName(node);

            return new ConfigurationSectionInfo(node, xsltManagerSettings, "XSLTManagerConfiguration", protectionProvider);
        }
    }
}
