using System;
using System.Security.Permissions;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Provides a command that opens the dialog to publish a service.
    /// </summary>
    class PublishServiceCommand : ConfigurationNodeCommand
    {
        private IServiceProvider serviceProvider;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PublishServiceCommand"/> class.
        /// </summary>       
        /// <param name="serviceProvider">The service provider to be used.</param>
        public PublishServiceCommand(IServiceProvider serviceProvider) : this( serviceProvider, true ) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishServiceCommand"/> class specifying whether to clear the error log.
        /// </summary>       
        /// <param name="serviceProvider">The service provider to be used.</param>
        /// <param name="clearErrorLog">Specify whether the error log will be cleared.</param>
        public PublishServiceCommand( IServiceProvider serviceProvider, bool clearErrorLog ) : base( serviceProvider, clearErrorLog)
        {
            this.serviceProvider = serviceProvider;
        }
        
        /// <summary>
        /// <para>Executes this command.</para>
        /// </summary>
        /// <param name="node">The node associated with the command execution.</param>
        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            // The dialog gets the hierarchy id current when the command runs, so the publish acts
            // on the hierarchy holding the selected node.
            PublishServiceDialog dialog = new PublishServiceDialog(node, this.serviceProvider, ConfigurationUIHierarchyService, this.CurrentHierarchy.Id);
            // Modal; ExecuteCore does not return until the dialog is closed, and its result is
            // ignored.
            dialog.ShowDialog();
        }
    }
}
