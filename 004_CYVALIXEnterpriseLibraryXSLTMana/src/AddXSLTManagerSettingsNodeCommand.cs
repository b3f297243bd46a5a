/*
 * When the designer adds a new settings section, this command also gives it one XSLT manager and
 * sets that manager as the default, so the section starts in a state that can be saved.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class AddXSLTManagerSettingsNodeCommand : AddChildNodeCommand
    {
        public AddXSLTManagerSettingsNodeCommand(IServiceProvider serviceProvider)
            : base(serviceProvider, typeof(XSLTManagerSettingsNode))
        { }

        protected override void OnExecuted(EventArgs e)
        {
            base.OnExecuted(e);

            // The base command has already created the child node of the type passed to the
            // constructor, so the cast yields the section node just added.
            XSLTManagerSettingsNode settingsNode = this.ChildNode as XSLTManagerSettingsNode;
            XSLTManagerNode newXSLTManagerNode = new XSLTManagerNode();
            settingsNode.AddNode(newXSLTManagerNode);
            settingsNode.DefaultXSLTManager = newXSLTManagerNode;
        }
    }
}
