/*
 * Menu command that opens a web page for managing the members of a service provider. It reads the
 * membership and role provider names from the selected ServiceProviderNode and the security base
 * URL from that node's parent settings node. It checks the URL and then shows the page in a
 * WebDialog.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Represents the command that performs the "Manage users" menu item.
    /// </summary>
    public class ManageUsersCommand : ConfigurationNodeCommand
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageUsersCommand"/> class.
        /// </summary>
        public ManageUsersCommand(IServiceProvider serviceProvider)
            : this(serviceProvider, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageUsersCommand"/> class.
        /// </summary>
        public ManageUsersCommand(IServiceProvider serviceProvider, bool clearErrorLog)
            : base(serviceProvider, clearErrorLog)
        {
        }
 
        /// <summary>
        /// Executes the core.
        /// </summary>
        /// <param name="node">The node.</param>
        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            string membershipProvider, roleProvider, securityUrl, serviceName;
            // Any other node type ends the command without a message.
            if (node is ServiceProviderNode)
            {
                ServiceProviderNode serviceNode = node as ServiceProviderNode;
                membershipProvider = serviceNode.UserAuthenticationProvider;
                roleProvider = serviceNode.UserRolesProvider;
                securityUrl = (serviceNode.Parent as BriteZaSettingsNode).SecurityURL;
                serviceName = "User";
            }
            else return;


            // The page path is appended by plain concatenation, so the base must end with a slash
            // for Security/Members.aspx to become a new path segment.
            if (string.IsNullOrEmpty(securityUrl) || !securityUrl.EndsWith("/"))
            {
                MessageBox.Show(Resources.InvalidSecurityURL);
                return;
            }
            string title = string.Format("Manage {0} for {1}. Current Providers are \"{2}\" and \"{3}\".",
                                    "Members",
                                    serviceName,
                                    membershipProvider,
                                    roleProvider);
            // The tick count makes each request's query string different: two calls one second
            // apart differ by 10,000,000 ticks.
            string url = securityUrl + "Security/Members.aspx?MEMBERSHIPPROVIDER=" + membershipProvider +
                            "&ROLEPROVIDER=" + roleProvider + "&Time=" + DateTime.Now.Ticks.ToString();
            WebDialog dialog = new WebDialog(url, title, 900, 780);

            dialog.ShowDialog();
        }
    }
}
