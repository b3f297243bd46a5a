/*
 * Builds the designer's node tree from a loaded XSLTManagerSettings section. It creates a settings
 * node and adds one child node for each stored manager. It remembers the child whose name equals
 * the stored default name, then sets that child as the default and copies RequirePermission.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using CYVALIX.EnterpriseLibrary.XSLTManager;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTManagerSettingsNodeBuilder : NodeBuilder
    {
        private XSLTManagerSettings xsltManagerSettings;
        /// <summary>
        /// Holds the matching default across the calls to CreateXSLTManagerNode. It stays null if
        /// no manager name matches.
        /// </summary>
        private XSLTManagerNode defaultNode;

        public XSLTManagerSettingsNodeBuilder(IServiceProvider serviceProvider, XSLTManagerSettings xsltManagerSettings)
            : base(serviceProvider)
        {
            this.xsltManagerSettings = xsltManagerSettings;
        }

        public XSLTManagerSettingsNode Build()
        {
            XSLTManagerSettingsNode settingsNode = new XSLTManagerSettingsNode();

            foreach (XSLTManagerData data in xsltManagerSettings.XSLTManagers)
            {
                CreateXSLTManagerNode(settingsNode, data);
            }

            // Set after all children exist. With managers "a" and "b" and a stored default of "b",
            // this assigns the node for "b"; with no match it assigns null.
            settingsNode.DefaultXSLTManager = defaultNode;
            settingsNode.RequirePermission = xsltManagerSettings.SectionInformation.RequirePermission;

            return settingsNode;
        }

        private void CreateXSLTManagerNode(XSLTManagerSettingsNode node, XSLTManagerData data)
        {
            XSLTManagerNode childNode = new XSLTManagerNode(data);
            node.AddNode(childNode);

            // The comparison is exact and ordinal. If several managers share the default name, the
            // last one added wins.
            if (childNode.Name == xsltManagerSettings.DefaultXSLTManager)
            {
                defaultNode = childNode;
            }
        }
    }
}
