/*
 * Menu command that opens the role management page for a service provider. It takes the role
 * provider name from the selected ServiceProviderNode and the security base URL from the parent
 * settings node, then shows Security/Roles.aspx in a WebDialog.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents the command that performs the "Manage roles" menu item.
    /// </summary>
    public class ManageRolesCommand : ConfigurationNodeCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageRolesCommand"/> class.
        /// </summary>
        public ManageRolesCommand(IServiceProvider serviceProvider)
            : this(serviceProvider, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageRolesCommand"/> class.
        /// </summary>
        public ManageRolesCommand(IServiceProvider serviceProvider, bool clearErrorLog)
            : base(serviceProvider, clearErrorLog)
        {
        }

        /// <summary>
        /// Executes the core.
        /// </summary>
        /// <param name="node">The node.</param>
        [ReflectionPermission(SecurityAction.Demand, Flags=ReflectionPermissionFlag.MemberAccess)]     
        protected override void ExecuteCore(ConfigurationNode node)
        {
            string roleProvider, securityUrl, serviceName;
            // Nodes of any other type make the command return without a message.
            if (node is ServiceProviderNode)
            {
                ServiceProviderNode serviceNode = node as ServiceProviderNode;
                securityUrl = (serviceNode.Parent as BriteZaSettingsNode).SecurityURL;
                roleProvider = serviceNode.UserRolesProvider;
                serviceName = "User";
            }
            else return;

            // The base URL must be non-empty and end with a slash, because the page path is
            // concatenated directly onto it.
            if (string.IsNullOrEmpty(securityUrl) || !securityUrl.EndsWith("/"))
            {
                MessageBox.Show(Resources.InvalidSecurityURL);
                return;
            }

            string title = string.Format("Manage {0} for {1}. Current Provider is \"{2}\".",
                                    "Roles",
                                    serviceName,
                                    roleProvider);
            // Only the role provider is passed, plus the current tick count, so no two calls build
            // the same query string.
            string url = securityUrl + "Security/Roles.aspx?ROLEPROVIDER=" +
                            roleProvider + "&Time=" + DateTime.Now.Ticks.ToString();
            WebDialog dialog = new WebDialog(url, title, 550, 780);
            dialog.ShowDialog();
        }
    }
}
