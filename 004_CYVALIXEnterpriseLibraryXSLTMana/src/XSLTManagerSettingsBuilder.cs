/*
 * Turns a settings node back into an XSLTManagerSettings section for saving. It records the
 * default manager's name and any non-default RequirePermission value. It then adds one
 * XSLTManagerData entry for each manager node found under the settings node.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using CYVALIX.EnterpriseLibrary.XSLTManager;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTManagerSettingsBuilder
    {
        private XSLTManagerSettingsNode xsltSettingsNode;
        private IConfigurationUIHierarchy hierarchy;
        private XSLTManagerSettings xsltConfiguration;

        public XSLTManagerSettingsBuilder(IServiceProvider serviceProvider, XSLTManagerSettingsNode xsltSettingsNode)
        {
            this.xsltSettingsNode = xsltSettingsNode;
            // The hierarchy is read once at construction and is later used to find the manager
            // nodes.
            this.hierarchy = ServiceHelper.GetCurrentHierarchy(serviceProvider);
            this.xsltConfiguration = new XSLTManagerSettings();
        }

        internal XSLTManagerSettings Build()
        {
            // This reads Name directly, so a default manager must be set before Build is called.
            xsltConfiguration.DefaultXSLTManager = xsltSettingsNode.DefaultXSLTManager.Name;
            // SectionInformation.RequirePermission defaults to true in System.Configuration, so it
            // is only written when the node turns it off.
            if (!xsltSettingsNode.RequirePermission)
            {
                xsltConfiguration.SectionInformation.RequirePermission = xsltSettingsNode.RequirePermission;
            }
            BuildXSLTManagers();
            return xsltConfiguration;
        }

        private void BuildXSLTManagers()
        {
            // Managers are added in the order the hierarchy returns them, and each entry is a new
            // data object built from the node.
            foreach (XSLTManagerNode node in hierarchy.FindNodesByType(xsltSettingsNode, typeof(XSLTManagerNode)))
            {
                xsltConfiguration.XSLTManagers.Add(node.XSLTManagerData);
            }
        }
    }
}
