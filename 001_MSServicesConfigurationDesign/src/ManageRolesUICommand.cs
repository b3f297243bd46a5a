using Microsoft.Practices.EnterpriseLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System;
using System.Configuration;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    internal class ManageRolesUICommand : ConfigurationUICommand
    {
        /// <summary>
        /// Text serves as both the command text and its long text. The command runs
        /// ManageRolesCommand and is placed in the Action menu.
        /// </summary>
        public ManageRolesUICommand(IServiceProvider serviceProvider, string text)
            : base(serviceProvider, text, text, CommandState.Enabled, new ManageRolesCommand(serviceProvider), Shortcut.None, InsertionPoint.Action, null)
        {
        }

        /// <summary>
        /// Enabled only on a service provider node that has a user roles provider set. Any other
        /// node, or an empty provider, disables the command.
        /// </summary>
        public override CommandState GetCommandState(ConfigurationNode node)
        {
            if (node is ServiceProviderNode)
            {
                ServiceProviderNode serviceNode = node as ServiceProviderNode;
                if (string.IsNullOrEmpty(serviceNode.UserRolesProvider))
                {
                    return CommandState.Disabled;
                }
                else
                    return CommandState.Enabled;
            }
            else
                return CommandState.Disabled;
        }
    }
}
