using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Adds the settings node, with one service that is made the default, so the new settings
    /// can be saved at once.
    /// </summary>
    internal class BriteZaSettingsNodeCommand : AddChildNodeCommand
    {
        public BriteZaSettingsNodeCommand(IServiceProvider serviceProvider)
            : base(serviceProvider, typeof(BriteZaSettingsNode))
        { }

        protected override void OnExecuted(EventArgs e)
        {
            base.OnExecuted(e);

            BriteZaSettingsNode settingsNode = this.ChildNode as BriteZaSettingsNode;
            ServiceProviderNode serviceNode = new ServiceProviderNode();
            settingsNode.AddNode(serviceNode);
            settingsNode.DefaultServiceProvider = serviceNode;
        }
    }
}
