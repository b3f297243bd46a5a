using System;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    internal class ManageUsersUICommand : ConfigurationUICommand
    {
        /// <summary>
        /// Text serves as both the command text and its long text. The command runs
        /// ManageUsersCommand and is placed in the Action menu.
        /// </summary>
        public ManageUsersUICommand(IServiceProvider serviceProvider, string text)
            : base(serviceProvider, text, text, CommandState.Enabled, new ManageUsersCommand(serviceProvider), Shortcut.None, InsertionPoint.Action, null)
        {
        }

        /// <summary>
        /// Enabled only on a service provider node that has a user authentication provider set.
        /// </summary>
        public override CommandState GetCommandState(ConfigurationNode node)
        {
            ServiceProviderNode serviceNode = node as ServiceProviderNode;
            if (serviceNode == null || string.IsNullOrEmpty(serviceNode.UserAuthenticationProvider))
                return CommandState.Disabled;
            return CommandState.Enabled;
        }
    }
}
