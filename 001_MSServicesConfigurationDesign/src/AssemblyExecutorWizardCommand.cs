/*
 * Lets the user pick classes from an assembly in a dialog, and for each chosen class it grows the
 * configuration tree under the node the command was run on. ExecuteCore shows the dialog. Only on
 * OK does it mark the hierarchy dirty and call ProcessResult, with those tree edits wrapped in a
 * BeginUpdate/EndUpdate pair. For each class, ProcessResult adds an atom node that holds an
 * assembly executor node. It then adds a generator collection child through AddChildNodeCommand
 * when the hierarchy search finds none under the new atom.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.Drawing.Design;
using System.Security.Permissions;
using MS.Services.Configuration.Executors;
using MS.Services.Configuration.Design.Properties;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    internal class AssemblyExecutorWizardCommand : ConfigurationNodeCommand
    {
		#region Constructor
        /// <summary>
        /// Passes true as clearErrorLog to the two-argument constructor.
        /// </summary>
        public AssemblyExecutorWizardCommand(IServiceProvider serviceProvider)
             : this(serviceProvider, true)
        {
        }

        public AssemblyExecutorWizardCommand(IServiceProvider serviceProvider, bool clearErrorLog)
            : base(serviceProvider, clearErrorLog)
        {
        }
		#endregion

		#region Methods
        [ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
        protected override void ExecuteCore(ConfigurationNode node)
        {
            AssemblySelectDialog dialog = new AssemblySelectDialog();
            // On any result other than OK the tree is left untouched.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The finally block pairs EndUpdate with this BeginUpdate even when
                    // ProcessResult throws partway through the classes.
                    this.UIService.BeginUpdate();
                    this.UIService.SetUIDirty(node.Hierarchy);

                    this.ProcessResult(node, dialog.SelectedClasses);
                }
                finally
                {
                    this.UIService.EndUpdate();
                }
            }
            dialog.Dispose();
        }

        private void ProcessResult(ConfigurationNode node, AsmClass[] classes)
        {
            foreach (AsmClass asmClass in classes)
            {
                // The atom takes the short type name, while the executor below stores the file
                // name and class name reported by the dialog.
                AtomData data = new AtomData(asmClass.Type.Name);
                AtomNode atomNode = new AtomNode(data);
                node.AddNode(atomNode);

                AssemblyExecutorData assemblyExecutorData
                    = new AssemblyExecutorData(Resources.AssemblyExecutor);

                assemblyExecutorData.AssemblyName = asmClass.FileName;
                assemblyExecutorData.ClassName = asmClass.ClassName;

                AssemblyExecutorNode executorNode = new AssemblyExecutorNode(assemblyExecutorData);
                atomNode.AddNode(executorNode);

                // The search starts at the freshly added atom node, so the command below runs only
                // when no GeneratorCollectionNode is found from there.
                ConfigurationNode generatorNode = node.Hierarchy.FindNodeByType(atomNode,
                    typeof(GeneratorCollectionNode));

                if (null == generatorNode)
                {
                    AddChildNodeCommand command = new AddChildNodeCommand(this.ServiceProvider,
                        typeof(GeneratorCollectionNode));
                    try
                    {
                        // The command is executed against the new atom node, so the generator
                        // collection becomes the atom's child rather than a child of the node the
                        // wizard ran on.
                        command.Execute(atomNode);
                    }
                    finally
                    {
                        if (null != command)
                        {
                            command.Dispose();
                        }
                    }
                }
            }
        }
		#endregion
    }
}
