/*
 * Implements a designer command that rebuilds parameter child nodes by reading a stored
 * procedure's parameters. For an AtomNode, it recreates the parameter collection from the
 * procedure of the DatabaseExecutorNode found for it, then makes sure a generator collection
 * exists. For a DatabaseShieldNode, it recreates the shield parameter list from the shield's own
 * procedure, keeping only parameters that carry a value in. All tree edits happen between
 * BeginUpdate and EndUpdate so the UI refreshes once.
 */
using System;
using System.Security.Permissions;

using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

using MS.Services.Configuration;

namespace MS.Services.Configuration.Design
{
    internal class RefreshParametersCommand : ConfigurationNodeCommand
    {
        /// <summary>
        /// Uses the base class's clearErrorLog behaviour with the flag set to true.
        /// </summary>
        public RefreshParametersCommand(IServiceProvider serviceProvider) : this(serviceProvider, true)
        {
        }

        public RefreshParametersCommand(IServiceProvider serviceProvider, bool clearErrorLog) : base(serviceProvider, clearErrorLog)
        {
        }

        /// <summary>
        /// Callers must hold reflection member-access permission, or the security demand fails
        /// before the body runs.
        /// </summary>
        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block. The UI update batch
                // is closed even if reading the procedure parameters throws.
                base.UIService.BeginUpdate();
                base.UIService.SetUIDirty(node.Hierarchy);
                if (node is AtomNode)
                {
                    // Any existing parameter collection is removed first, so the refresh replaces
                    // old parameters instead of adding to them.
                    ConfigurationNode collectionNode = node.Hierarchy.FindNodeByType(node, typeof(ParameterCollectionNode));
                    if (collectionNode != null)
                    {
                        using (RemoveNodeCommand command = new RemoveNodeCommand(base.ServiceProvider))
                        {
                            command.Execute(collectionNode);
                        }
                    }
                    using (AddChildNodeCommand addCollectionCommand = new AddChildNodeCommand(base.ServiceProvider, typeof(ParameterCollectionNode)))
                    {
                        addCollectionCommand.Execute(node);
                    }
                    // The collection is looked up again because the add command does not hand back
                    // the node it created.
                    collectionNode = node.Hierarchy.FindNodeByType(node, typeof(ParameterCollectionNode));
                    if (collectionNode != null)
                    {
                        ParameterCollectionNode parameterCollection = collectionNode as ParameterCollectionNode;
                        // If the executor found is not a DatabaseExecutorNode, the cast gives
                        // null. The new collection is then left empty.
                        DatabaseExecutorNode executorNode = node.Hierarchy.FindNodeByType(node, typeof(ExecutorNode)) as DatabaseExecutorNode;
                        if (executorNode != null)
                        {
                            // Each ParameterData returned becomes one ParameterNode, in the order
                            // the helper returns them.
                            ParameterData[] parameters = Helper.GetProcedureParameters(executorNode.ConnectionStringSettings, executorNode.StoredProcedureName);
                            for (int i = 0; i < parameters.Length; i++)
                            {
                                parameterCollection.AddNode(new ParameterNode(parameters[i]));
                            }
                        }
                    }
                    // Unlike the parameter collection, the generator collection is added only when
                    // missing. Existing generators survive a refresh.
                    collectionNode = node.Hierarchy.FindNodeByType(node, typeof(GeneratorCollectionNode));
                    if (collectionNode == null)
                    {
                        using (AddChildNodeCommand addGeneratorsCommand = new AddChildNodeCommand(base.ServiceProvider, typeof(GeneratorCollectionNode)))
                        {
                            addGeneratorsCommand.Execute(node);
                        }
                    }
                }
                else if (node is DatabaseShieldNode)
                {
                    // The same remove, re-add and look-up-again sequence as for an atom, applied
                    // to the shield parameter list.
                    ConfigurationNode shieldParameters = node.Hierarchy.FindNodeByType(node, typeof(ShieldParametersNode));
                    if (shieldParameters != null)
                    {
                        using (RemoveNodeCommand removeShieldCommand = new RemoveNodeCommand(base.ServiceProvider))
                        {
                            removeShieldCommand.Execute(shieldParameters);
                        }
                    }
                    using (AddChildNodeCommand addShieldCommand = new AddChildNodeCommand(base.ServiceProvider, typeof(ShieldParametersNode)))
                    {
                        addShieldCommand.Execute(node);
                    }
                    shieldParameters = node.Hierarchy.FindNodeByType(node, typeof(ShieldParametersNode));
                    if (shieldParameters != null)
                    {
                        DatabaseShieldNode shieldNode = node as DatabaseShieldNode;
                        // The shield supplies its own connection and procedure name, so no
                        // executor lookup is needed here.
                        ParameterData[] shieldParameterData = Helper.GetProcedureParameters(shieldNode.ConnectionStringSettings, shieldNode.StoredProcedureName);
                        for (int j = 0; j < shieldParameterData.Length; j++)
                        {
                            // Only Input and InputOutput parameters are kept. For example, a
                            // procedure with one input, one input-output and one output parameter
                            // yields two ShieldParameterNodes. Return values and output-only
                            // parameters are skipped.
                            if ((shieldParameterData[j].Direction == ParameterDirection.Input) || (shieldParameterData[j].Direction == ParameterDirection.InputOutput))
                            {
                                shieldParameters.AddNode(new ShieldParameterNode(shieldParameterData[j]));
                            }
                        }
                    }
                }
            }
            finally
            {
                base.UIService.EndUpdate();
            }
        }
    }
}
