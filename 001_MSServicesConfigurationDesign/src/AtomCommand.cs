/*
 * Adds a new atom node under the node the command runs on. The command builds AtomData with the
 * resource display name and lets Helper add default generators to it. It then builds the AtomNode
 * from that data, has Helper add a generators node to it, and attaches it as a child of the target
 * node, all inside one UI update batch.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System;
using System.Security.Permissions;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design 
{
    internal class AtomCommand : ConfigurationNodeCommand
    {
        public AtomCommand(IServiceProvider serviceProvider)
            : this(serviceProvider, true) { }

        public AtomCommand(IServiceProvider serviceProvider, bool clearErrorLog)
            : base(serviceProvider, clearErrorLog) { }

        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            // EndUpdate sits in the finally block so the UI update batch is closed even when
            // building or adding the node throws.
            try
            {
                UIService.BeginUpdate();
                UIService.SetUIDirty(node.Hierarchy);

                //get data such as the name, etc
                AtomData data = new AtomData(Resources.AtomNodeDisplayName);
                Helper.AddDefaultGenerators(data);

                //AtomNode gets added where node is.
                AtomNode atomNode = new AtomNode(data);
                        
                Helper.AddGeneratorsNode(atomNode, data);
              

                node.AddNode(atomNode);
            }
            finally
            {
                UIService.EndUpdate();
            }
        }
    }
}
