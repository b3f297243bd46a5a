/*
 * Collapses each direct child of the node the command runs on by passing every child, with the UI
 * service, to Helper.CollapseNode, inside one UI update batch that the finally block always
 * closes.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System;
using System.Security.Permissions;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    internal class CollapseNodesCommand : ConfigurationNodeCommand
    {
        public CollapseNodesCommand(IServiceProvider serviceProvider)
            : this(serviceProvider, true) { }

        public CollapseNodesCommand(IServiceProvider serviceProvider, bool clearErrorLog)
            : base(serviceProvider, clearErrorLog) { }

        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            try
            {
                UIService.BeginUpdate();
                UIService.SetUIDirty(node.Hierarchy);

                // Only direct children are enumerated here, and any deeper handling is left to
                // Helper.CollapseNode; a node with no children leaves the loop with nothing to do.
                foreach (ConfigurationNode child in node.Nodes)
                {
                    Helper.CollapseNode(UIService, child, true);
                }
            }
            finally
            {
                UIService.EndUpdate();
            }
        }
    }
}
