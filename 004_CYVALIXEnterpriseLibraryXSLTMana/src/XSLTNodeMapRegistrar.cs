/*
 * Maps XSLTManagerSettingsNode to the XSLTManagerSettings section type so the designer can pair
 * this node with that section.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using Properties = global::XSLTManager.Configuration.Design.Properties;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTNodeMapRegistrar : NodeMapRegistrar
    {
        public XSLTNodeMapRegistrar(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public override void Register()
        {
            // A single node map allows at most one settings node, and the command text from
            // resources serves as its display name.
            AddSingleNodeMap(Properties.Resources.XSLTManagerUICommandText, typeof(XSLTManagerSettingsNode), typeof(XSLTManagerSettings));
        }
    }
}
