/*
 * Registers the designer's menu commands for XSLT configuration. The settings command can be added
 * once under the application node. The manager command can be added any number of times under the
 * settings node. Each node type also gets the designer's default commands. The settings command
 * runs AddXSLTManagerSettingsNodeCommand, so a fresh section comes with one default manager.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Properties = global::XSLTManager.Configuration.Design.Properties;

namespace CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design
{
    internal class XSLTCommandRegistrar : CommandRegistrar
    {
        public XSLTCommandRegistrar(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public override void Register()
        {
            // AddDefaultCommands supplies the standard node commands for each type, such as those
            // for removing or renaming a node.
            AddXSLTManagerSettingsCommand();
            AddDefaultCommands(typeof(XSLTManagerSettingsNode));

            AddXSLTManagerCommand();
            AddDefaultCommands(typeof(XSLTManagerNode));
        }

        private void AddXSLTManagerCommand()
        {
            // The repeated type gives both the node to create and the type the command is
            // registered for. The last type is the parent node where the command appears.
            AddMultipleChildNodeCommand(Properties.Resources.XSLTManagerUICommandText,
                                        Properties.Resources.XSLTManagerUICommandLongText,
                                        typeof(XSLTManagerNode),
                                        typeof(XSLTManagerNode),
                                        typeof(XSLTManagerSettingsNode));
        }

        private void AddXSLTManagerSettingsCommand()
        {
            ConfigurationUICommand command = ConfigurationUICommand.CreateSingleUICommand(ServiceProvider,
                                                                                          Properties.Resources.XSLTSettingsUICommandText,
                                                                                          Properties.Resources.XSLTSettingsUICommandLongText,
                                                                                          new AddXSLTManagerSettingsNodeCommand(
                                                                                            ServiceProvider), typeof(XSLTManagerSettingsNode));
            // Attaching the command to ConfigurationApplicationNode places "add XSLT settings" at
            // the application root.
            AddUICommand(command, typeof(ConfigurationApplicationNode));
        }
    }
}
