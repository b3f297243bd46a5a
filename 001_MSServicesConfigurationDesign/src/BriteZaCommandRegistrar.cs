/*
 * Registers the context-menu commands of the BriteZa configuration designer with the Enterprise
 * Library configuration console, each keyed by the tree node type it appears on. Register calls
 * one private helper per feature area, then adds the base default commands to each node type that
 * helper introduced, and move up/down commands to the types whose siblings can be reordered. Some
 * helpers build ConfigurationUICommand or custom command objects and attach them with
 * AddUICommand. Others call the base AddSingleChildNodeCommand or AddMultipleChildNodeCommand with
 * caption, long text, child type and parent type. The only shared state is the base
 * ServiceProvider, which is handed to each command object built here. The calls set up this tree:
 * application, then settings, then service providers, categories and atoms, with generators,
 * executors, parameters and validators below; shields sit under settings.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services;
using MS.Services.Configuration;
using MS.Services.Configuration.Design;
using MS.Services.Configuration.Design.DefinitionGenerators;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Holds no fields of its own. Each command object this class builds directly receives the base
    /// ServiceProvider, so all of them resolve services from one provider.
    /// </summary>
    public class BriteZaCommandRegistrar : CommandRegistrar
    {

        /// <summary>
        /// The provider goes straight to the base constructor. Nothing is registered until Register
        /// is called.
        /// </summary>
        public BriteZaCommandRegistrar(IServiceProvider serviceProvider)
            : base(serviceProvider)
        { }

        /// <summary>
        /// Runs each feature's registration helper, then attaches the base default commands to the
        /// node types it introduced. Only types meant to be reordered among siblings also get
        /// AddMoveUpDownCommands: categories, parameters, validators, shield parameters and shield
        /// links. AtomNode, the shield nodes and the generator nodes get none.
        /// </summary>
        public override void Register()
        {
            // Configuration Settings Command
            AddBriteZaSettingsCommand();
            // The settings root also gets its default commands. Its own "add" command is attached
            // to ConfigurationApplicationNode, one level up, in AddBriteZaSettingsCommand.
            AddDefaultCommands(typeof(BriteZaSettingsNode));

            // Service Command
            AddServiceCommand();
            // Registration for ServiceProviderNode is spread over several helpers. AddAtomCommand,
            // both wizard helpers and AddDefinitionGeneratorsCommand attach more entries to this
            // same type after its defaults are added here.
            AddDefaultCommands(typeof(ServiceProviderNode));

            // Category Command
            AddCategoryCommand();
            // AddCategoryCommand lets a CategoryNode hold further CategoryNodes, so the move
            // commands reorder sibling categories at any level.
            AddMoveUpDownCommands(typeof(CategoryNode));
            AddDefaultCommands(typeof(CategoryNode));

            // Atom Command
            AddAtomCommand();
            AddDefaultCommands(typeof(AtomNode));
            AddDefaultCommands(typeof(AtomCachingNode));
            // The two wizard helpers sit in the Atom block, but they attach to
            // ServiceProviderNode, CategoryNode and ShieldsNode, not to AtomNode.
            AddDatabaseExecutorWizardCommand();
            AddAssemblyExecutorWizardCommand();
            // The refresh entry goes to AtomNode and DatabaseShieldNode only. SQL and script
            // shields do not receive it.
            AddRefreshParametersCommand();
            AddDatabaseExecutorCommand();
            AddSQLExecutorCommand();
            // Creates the generator collection slot under AtomNode. Each generator helper in the
            // next block hangs off that collection.
            AddGeneratorsCommand();
            // Database and SQL executor defaults are added here. The other six executors get
            // theirs in the Atom Executors block, after their own helpers.
            AddDefaultCommands(typeof(DatabaseExecutorNode));
            AddDefaultCommands(typeof(SQLExecutorNode));

            // Atom Generators
            AddWebServiceGeneratorCommand();
            AddDefaultCommands(typeof(WebServiceGeneratorNode));
            AddRESTGeneratorCommand();
            AddDefaultCommands(typeof(RESTGeneratorNode));
            AddXMLRPCGeneratorCommand();
            AddDefaultCommands(typeof(XMLRPCGeneratorNode));
            AddExcelGeneratorCommand();
            AddDefaultCommands(typeof(ExcelGeneratorNode));
            AddJSONGeneratorCommand();
            AddDefaultCommands(typeof(JSONGeneratorNode));
            AddRSSGeneratorCommand();
            AddDefaultCommands(typeof(RSSGeneratorNode));
            AddTextGeneratorCommand();
            AddDefaultCommands(typeof(TextGeneratorNode));
            AddCustomGeneratorCommand();
            AddDefaultCommands(typeof(CustomGeneratorNode));
            AddRSSFieldMappingCommand();
            AddDefaultCommands(typeof(NameValueNode));

            //Atom Executors
            AddAssemblyExecutorCommand();
            AddDefaultCommands(typeof(AssemblyExecutorNode));
            AddIronPythonExecutorCommand();
            AddDefaultCommands(typeof(IronPythonExecutorNode));
            AddDotNetScriptExecutorCommand();
            AddDefaultCommands(typeof(DotNetScriptExecutorNode));
            AddFileExecutorCommand();
            AddDefaultCommands(typeof(FileExecutorNode));
            AddXMLExecutorCommand();
            AddDefaultCommands(typeof(XMLExecutorNode));
            AddMSMQExecutorCommand();
            AddDefaultCommands(typeof(MSMQExecutorNode));

            // Parameters Command
            AddParametersCommand();
            AddDefaultCommands(typeof(ParameterCollectionNode));
            AddParameterCommand();
            AddMoveUpDownCommands(typeof(ParameterNode));
            AddDefaultCommands(typeof(ParameterNode));

            // Validators
            AddValidatorsCommand();
            AddMoveUpDownCommands(typeof(MinMaxValidatorNode));
            AddMoveUpDownCommands(typeof(ListValidatorNode));
            AddMoveUpDownCommands(typeof(RegExpValidatorNode));
            AddMoveUpDownCommands(typeof(DatabaseValidatorNode));
            AddMoveUpDownCommands(typeof(SQLValidatorNode));
            AddMoveUpDownCommands(typeof(XMLValidatorNode));
            AddMoveUpDownCommands(typeof(DotNetScriptValidatorNode));
            AddDefaultCommands(typeof(MinMaxValidatorNode));
            AddDefaultCommands(typeof(ListValidatorNode));
            AddDefaultCommands(typeof(RegExpValidatorNode));
            AddDefaultCommands(typeof(DatabaseValidatorNode));
            AddDefaultCommands(typeof(SQLValidatorNode));
            AddDefaultCommands(typeof(XMLValidatorNode));
            AddDefaultCommands(typeof(DotNetScriptValidatorNode));
            // GeneratorCollectionNode's defaults are registered here, far from
            // AddGeneratorsCommand in the Atom block. Keep this call if either block is
            // rearranged.
            AddDefaultCommands(typeof(GeneratorCollectionNode));

            // Shields Command
            AddShieldsCommand();
            AddDefaultCommands(typeof(ShieldsNode));
            AddDatabaseShieldCommand();
            AddDefaultCommands(typeof(DatabaseShieldNode));
            AddSQLShieldCommand();
            AddDefaultCommands(typeof(SQLShieldNode));
            AddDotNetScriptShieldCommand();
            AddDefaultCommands(typeof(DotNetScriptShieldNode));

            // Shield Parameters Command
            AddShieldParametersCommand();
            AddDefaultCommands(typeof(ShieldParametersNode));
            AddShieldParameterCommand();
            AddMoveUpDownCommands(typeof(ShieldParameterNode));
            AddDefaultCommands(typeof(ShieldParameterNode));

            // Shield Links
            AddShieldLinksCommand();
            AddDefaultCommands(typeof(ShieldLinkCollectionNode));
            AddShieldLinkCommand();
            AddMoveUpDownCommands(typeof(ShieldLinkNode));
            AddDefaultCommands(typeof(ShieldLinkNode));
            AddShieldLinkParameterCommand();

            // Definition Generators
            AddDefinitionGeneratorsCommand();
            AddDefaultCommands(typeof(DefinitionGeneratorsNode));
            AddASDLDefinitionGeneratorCommand();
            AddDefaultCommands(typeof(ASDLDefinitionGeneratorNode));
            AddJSDLDefinitionGeneratorCommand();
            AddDefaultCommands(typeof(JSDLDefinitionGeneratorNode));
            AddXSLTDefinitionGeneratorCommand();
            AddDefaultCommands(typeof(XSLTDefinitionGeneratorNode));
            AddWSDLDefinitionGeneratorCommand();
            AddDefaultCommands(typeof(WSDLDefinitionGeneratorNode));
            AddHELPDefinitionGeneratorCommand();
            AddDefaultCommands(typeof(HELPDefinitionGeneratorNode));
        }

        #region MS.Services.Configuration.Design.RSSFieldMapping
        /// <summary>
        /// Adds one menu entry per RSS item field to RSSGeneratorNode, seven in all. The enum name
        /// becomes the mapping title; for example, RSSItemField.title gives "title". Renaming an
        /// enum member therefore changes the title that is written.
        /// </summary>
        private void AddRSSFieldMappingCommand()
        {
            AddRSSFieldMappingItemCommand(Resources.RSSTitleCommandText, RSSItemField.title.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSLinkCommandText, RSSItemField.link.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSGuidCommandText, RSSItemField.guid.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSDescriptionCommandText, RSSItemField.description.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSDateCommandText, RSSItemField.date.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSCategoryCommandText, RSSItemField.category.ToString());
            AddRSSFieldMappingItemCommand(Resources.RSSAuthorCommandText, RSSItemField.author.ToString());
        }

        /// <summary>
        /// Builds a fresh RSSNameValueUICommand per call, so each menu entry carries its own title
        /// string. All of them are attached to RSSGeneratorNode.
        /// </summary>
        private void AddRSSFieldMappingItemCommand(string commandText, string title)
        {
            RSSNameValueUICommand uiCommand;

            uiCommand = new RSSNameValueUICommand
                (ServiceProvider,
                commandText,
                title
                );

            AddUICommand(uiCommand, typeof(RSSGeneratorNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.RefreshParameters
        /// <summary>
        /// Both entries use the same caption and long-text resources and pass null as the node
        /// type. They differ only in the node type they are attached to.
        /// </summary>
        private void AddRefreshParametersCommand()
        {
            ConfigurationUICommand uiCommand;

            // Refresh Parameters for Atom Node
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.RefreshParametersCommandText,
                Resources.RefreshParametersCommandLongText,
                new RefreshParametersCommand(ServiceProvider),
                null
                );

            AddUICommand(uiCommand, typeof(AtomNode));

            // Refresh Parameters for Database Shield Node
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.RefreshParametersCommandText,
                Resources.RefreshParametersCommandLongText,
                new RefreshParametersCommand(ServiceProvider),
                null
                );

            // A second command object, with its own RefreshParametersCommand, was built for this
            // registration. AddDatabaseExecutorWizardCommand instead shares one object between two
            // node types.
            AddUICommand(uiCommand, typeof(DatabaseShieldNode));
        }
        #endregion

        #region BriteZaSettings
        /// <summary>
        /// Created with CreateSingleUICommand and BriteZaSettingsNode as the node type, unlike
        /// the multiple-instance commands elsewhere. This matches one settings section per
        /// application.
        /// </summary>
        private void AddBriteZaSettingsCommand()
        {
            ConfigurationUICommand uiCommand;

            // Single instance to be added to application block
            uiCommand = ConfigurationUICommand.CreateSingleUICommand
                (ServiceProvider,
                Resources.BriteZaSettingsCommandText,
                Resources.BriteZaSettingsCommandLongText,
                new BriteZaSettingsNodeCommand(ServiceProvider),
                typeof(BriteZaSettingsNode));

            // ConfigurationApplicationNode is the console's application root. Attaching the entry
            // there makes the BriteZa settings section a child of the application.
            AddUICommand(uiCommand, typeof(ConfigurationApplicationNode));
        }
        #endregion

        #region Service
        /// <summary>
        /// Registers three things: the ServiceProviderNode entry on the settings root, publish on
        /// ServiceProviderNode, and collapse on the settings root. The long text is
        /// GenericCommandLongText with the short caption put in its placeholder. Most helpers below
        /// use the same pattern.
        /// </summary>
        private void AddServiceCommand()
        {
            ConfigurationUICommand uiCommand;

            // Add child Service node command
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.ServiceCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ServiceCommandText),
                new ServiceCommand(ServiceProvider),
                typeof(ServiceProviderNode)
                );

            // BriteZaSettingsNode is the parent that shows the entry. The
            // typeof(ServiceProviderNode) passed to CreateMultipleUICommand names the node type
            // the command is tied to.
            AddUICommand(uiCommand, typeof(BriteZaSettingsNode));

            // Add Publish service command
            this.AddPublishServiceCommand();

            // Add Collapse command
            AddCollapseCommand(typeof(BriteZaSettingsNode));
        }
        # endregion

        #region MS.Services.Configuration.Design.Atom
        /// <summary>
        /// Gives ServiceProviderNode its atom, user, role and category entries. It adds the atom
        /// caching slot and move-to-category to AtomNode, and collapse to ServiceProviderNode.
        /// AddCategoryCommand registers matching atom and category entries on CategoryNode, so both
        /// can be created at either level.
        /// </summary>
        private void AddAtomCommand()
        {
            ConfigurationUICommand uiCommand;

            // Add child atom node command
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.AtomCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.AtomCommandText),
                new AtomCommand(ServiceProvider),
                null
                );
            // No node type is passed for the atom entry, unlike the service entry. The work is
            // carried by the AtomCommand instance, and CategoryNode gets the same shape in
            // AddCategoryCommand.
            AddUICommand(uiCommand, typeof(ServiceProviderNode));

            // Add manage users to the service provider node
            uiCommand = new ManageUsersUICommand
                (ServiceProvider,
                Resources.ManageUserAuthenticationCommandText
                );
            // ManageUsersUICommand is built from the provider and a caption only. No command
            // object or shortcut is passed here.
            AddUICommand(uiCommand, typeof(ServiceProviderNode));

            // Add manage user roles to the service provider node
            uiCommand = new ManageRolesUICommand
                (ServiceProvider,
                Resources.ManageUserRolesCommandText
                );
            // Built the same way as the users entry and attached to the same node type,
            // ServiceProviderNode.
            AddUICommand(uiCommand, typeof(ServiceProviderNode));

            // Add Category command
            AddMultipleChildNodeCommand
                (Resources.CategoryCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.CategoryCommandText),
                typeof(CategoryNode),
                typeof(ServiceProviderNode));

            // Add Atom Caching Node Command
            AddSingleChildNodeCommand
                (Resources.AtomCachingNodeDisplayName,
                string.Format(Resources.GenericCommandLongText, Resources.AtomCachingNodeDisplayName),
                typeof(AtomCachingNode),
                typeof(AtomNode));

            // Move to Category Command
            uiCommand = new ConfigurationUICommand(
                ServiceProvider,
                Resources.MoveToCategoryNodeCommandText,
                Resources.MoveToCategoryNodeCommandLongText,
                CommandState.Enabled,
                new MoveToCategoryNodeCommand(ServiceProvider),
                Shortcut.CtrlM,
                InsertionPoint.New,
                null);
            // Ctrl+M is bound to move-to-category here and again on CategoryNode in
            // AddCategoryCommand. Each registration builds its own ConfigurationUICommand and
            // MoveToCategoryNodeCommand.
            AddUICommand(uiCommand, typeof(AtomNode));

            // Add Collapse command
            AddCollapseCommand(typeof(ServiceProviderNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Category
        /// <summary>
        /// The first call uses CategoryNode as both child and parent, so a category can contain
        /// further categories. Those nested categories get the same menu again.
        /// </summary>
        private void AddCategoryCommand()
        {
            ConfigurationUICommand uiCommand;

            // Add child Category node command
            AddMultipleChildNodeCommand(
                Resources.CategoryCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.CategoryCommandText),
                typeof(CategoryNode),
                typeof(CategoryNode));


            // Add Atom command to support contextual menu on Category nodes
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.AtomCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.AtomCommandText),
                new AtomCommand(ServiceProvider),
                null
                );
            // A new AtomCommand instance, separate from the one on ServiceProviderNode, lets atoms
            // be created directly inside a category.
            AddUICommand(uiCommand, typeof(CategoryNode));


            // Move to Category Command
            uiCommand = new ConfigurationUICommand(
                ServiceProvider,
                Resources.MoveToCategoryNodeCommandText,
                Resources.MoveToCategoryNodeCommandLongText,
                CommandState.Enabled,
                new MoveToCategoryNodeCommand(ServiceProvider),
                Shortcut.CtrlM,
                InsertionPoint.New,
                null);
            // Same caption, shortcut and command type as the AtomNode entry, so a category can
            // itself be moved under another category.
            AddUICommand(uiCommand, typeof(CategoryNode));

            // Add Collapse command
            AddCollapseCommand(typeof(CategoryNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Collapse
        /// <summary>
        /// Shared helper used for ServiceProviderNode, BriteZaSettingsNode, CategoryNode,
        /// AtomNode and RSSGeneratorNode. Each call builds a new command with Ctrl+N and
        /// NodeMultiplicity.Allow. The caption and long text both use CollapseAtomCommandText,
        /// whatever the node type.
        /// </summary>
        private void AddCollapseCommand(Type type)
        {
            // A new CollapseNodesCommand is created on each call, so no command object is shared
            // between the node types that receive collapse.
            ConfigurationUICommand uiCommand = new ConfigurationUICommand(
                ServiceProvider,
                Resources.CollapseAtomCommandText,
                Resources.CollapseAtomCommandText,
                CommandState.Enabled,
                NodeMultiplicity.Allow,
                new CollapseNodesCommand(ServiceProvider),
                null,
                Shortcut.CtrlN,
                InsertionPoint.New,
                null);
            AddUICommand(uiCommand, type);
        }
        #endregion

        #region MS.Services.Configuration.Design.PublishService
        private void AddPublishServiceCommand()
        {
            // Uses the same constructor shape as the collapse command, with Ctrl+P. Caption and
            // long text are both PublishServiceCommandText. AddServiceCommand is the only caller,
            // so only ServiceProviderNode shows it.
            ConfigurationUICommand uiCommand = new ConfigurationUICommand(
                ServiceProvider,
                Resources.PublishServiceCommandText,
                Resources.PublishServiceCommandText,
                CommandState.Enabled,
                NodeMultiplicity.Allow,
                new PublishServiceCommand(ServiceProvider),
                null,
                Shortcut.CtrlP,
                InsertionPoint.New,
                null);
            AddUICommand(uiCommand, typeof(ServiceProviderNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Generators
        /// <summary>
        /// Uses the single-child form, so an atom holds at most one generator collection. The
        /// individual generators are added beneath that collection.
        /// </summary>
        private void AddGeneratorsCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.GeneratorCollectionNodeName,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.GeneratorCollectionNodeName),
                 typeof(GeneratorCollectionNode),
                 typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.WebServiceGenerator
        /// <summary>
        /// The web service, REST, XML-RPC, Excel, RSS, text and JSON generators all use the
        /// single-child form under GeneratorCollectionNode. A collection therefore holds at most
        /// one of each; only the custom generator uses the multiple form.
        /// </summary>
        private void AddWebServiceGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.WebServiceGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.WebServiceGeneratorCommandText),
                 typeof(WebServiceGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.RESTGenerator
        private void AddRESTGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.RESTGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.RESTGeneratorCommandText),
                 typeof(RESTGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.XMLRPCGenerator
        private void AddXMLRPCGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.XMLRPCGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.XMLRPCGeneratorCommandText),
                 typeof(XMLRPCGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.ExcelGenerator
        private void AddExcelGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.ExcelGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.ExcelGeneratorCommandText),
                 typeof(ExcelGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.RSSGenerator
        private void AddRSSGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.RSSGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.RSSGeneratorCommandText),
                 typeof(RSSGeneratorNode),
                 typeof(GeneratorCollectionNode));

            // The RSS generator is the only generator type given a collapse command. It is
            // registered right after that generator's creation entry.
            this.AddCollapseCommand(typeof(RSSGeneratorNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.TextGenerator
        private void AddTextGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.TextGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.TextGeneratorCommandText),
                 typeof(TextGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.CustomGenerator
        /// <summary>
        /// The multiple-child form lets several custom generators coexist in one collection, unlike
        /// the other generator types.
        /// </summary>
        private void AddCustomGeneratorCommand()
        {
            this.AddMultipleChildNodeCommand(
                 Resources.CustomGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.CustomGeneratorCommandText),
                 typeof(CustomGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.JSONGenerator
        private void AddJSONGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                 Resources.JSONGeneratorCommandText,
                 string.Format(Resources.GenericCommandLongText,
                 Resources.JSONGeneratorCommandText),
                 typeof(JSONGeneratorNode),
                 typeof(GeneratorCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.DatabaseExecutor
        /// <summary>
        /// ExecutorUICommand is given a caption and the executor node type. Like the seven other
        /// executor helpers, it is attached to AtomNode.
        /// </summary>
        private void AddDatabaseExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.DatabaseExecutorCommandText,
                typeof(DatabaseExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.SQLExecutor
        private void AddSQLExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.SQLExecutorCommandText,
                typeof(SQLExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.MSMQExecutor
        private void AddMSMQExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.MSMQExecutorCommandText,
                typeof(MSMQExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));            
        }
        #endregion

        #region MS.Services.Configuration.Design.AssemblyExecutor
        private void AddAssemblyExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.AssemblyExecutorCommandText,
                typeof(AssemblyExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.IronPythonExecutor
        private void AddIronPythonExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.IronPythonExecutorCommandText,
                typeof(IronPythonExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.DotNetScriptExecutor
        private void AddDotNetScriptExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.DotNetScriptExecutorCommandText,
                typeof(DotNetScriptExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.FileExecutor
        private void AddFileExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.FileExecutorCommandText,
                typeof(FileExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.XMLExecutor
        private void AddXMLExecutorCommand()
        {
            ExecutorUICommand uiCommand;

            uiCommand = new ExecutorUICommand(
                ServiceProvider,
                Resources.XMLExecutorCommandText,
                typeof(XMLExecutorNode));

            AddUICommand(uiCommand, typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Parameters
        /// <summary>
        /// Atom parameters use a dedicated long-text resource instead of GenericCommandLongText.
        /// AtomNode's collapse command is registered here, not in AddAtomCommand.
        /// </summary>
        private void AddParametersCommand()
        {
            // Add Parameters command
            this.AddSingleChildNodeCommand(
                Resources.ParametersCommandText,
                Resources.ParametersCommandLongText,
                typeof(ParameterCollectionNode),
                typeof(AtomNode));

            AddCollapseCommand(typeof(AtomNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Parameter
        /// <summary>
        /// Allows many ParameterNode children per collection. Every validator type in
        /// AddValidatorsCommand attaches to ParameterNode.
        /// </summary>
        private void AddParameterCommand()
        {
            // Add Parameter command
            this.AddMultipleChildNodeCommand(
                Resources.ParameterCommandText,
                Resources.ParameterCommandLongText,
                typeof(ParameterNode),
                typeof(ParameterCollectionNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Shields
        private void AddShieldsCommand()
        {
            // Add Shields command
            this.AddSingleChildNodeCommand(
                Resources.ShieldsCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ShieldsCommandText),
                typeof(ShieldsNode),
                typeof(BriteZaSettingsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.DatabaseShield
        /// <summary>
        /// Database, SQL and script shields all use the multiple-child form under ShieldsNode, so
        /// several of each kind may exist.
        /// </summary>
        private void AddDatabaseShieldCommand()
        {
            // Add database shield node to shields node
            this.AddMultipleChildNodeCommand(
                Resources.DatabaseShieldCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.DatabaseShieldCommandText),
                typeof(DatabaseShieldNode),
                typeof(ShieldsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.SQLShield
        private void AddSQLShieldCommand()
        {
            // Add sql shield node to shields node
            this.AddMultipleChildNodeCommand(
                Resources.SQLShieldCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.SQLShieldCommandText),
                typeof(SQLShieldNode),
                typeof(ShieldsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.DotNetScriptShield
        private void AddDotNetScriptShieldCommand()
        {
            // Add dot net script shield node to shields node
            this.AddMultipleChildNodeCommand(
                Resources.DotNetScriptShieldCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.DotNetScriptShieldCommandText),
                typeof(DotNetScriptShieldNode),
                typeof(ShieldsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.ShieldParameters
        /// <summary>
        /// The same ShieldParametersNode type is attached as a single child to each of the three
        /// shield types. Each placement uses the same caption and long text as the atom parameters
        /// entry.
        /// </summary>
        private void AddShieldParametersCommand()
        {
            // Add parameters to database shield node command
            this.AddSingleChildNodeCommand(
                Resources.ParametersCommandText,
                Resources.ParametersCommandLongText,
                typeof(ShieldParametersNode),
                typeof(DatabaseShieldNode));

            // Add parameters to dot net script shield node command
            this.AddSingleChildNodeCommand(
                Resources.ParametersCommandText,
                Resources.ParametersCommandLongText,
                typeof(ShieldParametersNode),
                typeof(DotNetScriptShieldNode));

            // Add parameters to sql shield node command
            this.AddSingleChildNodeCommand(
                Resources.ParametersCommandText,
                Resources.ParametersCommandLongText,
                typeof(ShieldParametersNode),
                typeof(SQLShieldNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.ShieldParameter
        /// <summary>
        /// Mirrors AddParameterCommand but creates ShieldParameterNode under ShieldParametersNode.
        /// Shield parameters and atom parameters are therefore separate node types with separate
        /// menus.
        /// </summary>
        private void AddShieldParameterCommand()
        {
            // Add Parameter command
            this.AddMultipleChildNodeCommand(
                Resources.ParameterCommandText,
                Resources.ParameterCommandLongText,
                typeof(ShieldParameterNode),
                typeof(ShieldParametersNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.ShieldLinks
        /// <summary>
        /// Single-child form, so each atom has at most one shield link collection to hold its
        /// links.
        /// </summary>
        private void AddShieldLinksCommand()
        {
            // Add Shield links command
            this.AddSingleChildNodeCommand(
                Resources.ShieldLinksCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ShieldLinksCommandText),
                typeof(ShieldLinkCollectionNode),
                typeof(AtomNode));

        }
        #endregion

        #region MS.Services.Configuration.Design.ShieldLink
        /// <summary>
        /// Multiple-child form, so one collection can hold any number of shield links.
        /// </summary>
        private void AddShieldLinkCommand()
        {
            // Add Shield link command
            this.AddMultipleChildNodeCommand(
                Resources.ShieldLinkCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ShieldLinkCommandText),
                typeof(ShieldLinkNode),
                typeof(ShieldLinkCollectionNode));
        }

        /// <summary>
        /// Link parameters hang directly off ShieldLinkNode with no collection node in between,
        /// unlike atom and shield parameters.
        /// </summary>
        private void AddShieldLinkParameterCommand()
        {
            // Add Shield link parameter command
            this.AddMultipleChildNodeCommand(
                Resources.ShieldLinkParameterCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ShieldLinkParameterCommandText),
                typeof(ShieldLinkParameterNode),
                typeof(ShieldLinkNode));
        }
        #endregion

        #region Validators
        /// <summary>
        /// Five validator types use the multiple-child form and two use the single form. A
        /// parameter may hold several min/max, database, SQL, XML or script validators, but at most
        /// one list and one regular-expression validator.
        /// </summary>
        private void AddValidatorsCommand()
        {
            // Add Minimum Maximum Validator command
            this.AddMultipleChildNodeCommand(
                Resources.MinMaxValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.MinMaxValidatorCommandText),
                typeof(MinMaxValidatorNode),
                typeof(ParameterNode));

            // Add List Validator command
            this.AddSingleChildNodeCommand(
                Resources.ListValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.ListValidatorCommandText),
                typeof(ListValidatorNode),
                typeof(ParameterNode));
            
            // Add RegExp Validator command
            this.AddSingleChildNodeCommand(
                Resources.RegExpValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.RegExpValidatorCommandText),
                typeof(RegExpValidatorNode),
                typeof(ParameterNode));

            // Add Database Validator command
            this.AddMultipleChildNodeCommand(
                Resources.DatabaseValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.DatabaseValidatorCommandText),
                typeof(DatabaseValidatorNode),
                typeof(ParameterNode));

            // Add SQL Validator command
            this.AddMultipleChildNodeCommand(
                Resources.SQLValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.SQLValidatorCommandText),
                typeof(SQLValidatorNode),
                typeof(ParameterNode));

            // Add XML Validator command
            this.AddMultipleChildNodeCommand(
                Resources.XMLValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.XMLValidatorCommandText),
                typeof(XMLValidatorNode),
                typeof(ParameterNode));

            // Add Dot Net Script Validator command
            this.AddMultipleChildNodeCommand(
                Resources.DotNetScriptValidatorCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.DotNetScriptValidatorCommandText),
                typeof(DotNetScriptValidatorNode),
                typeof(ParameterNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.AssemblyExecutorWizard
        /// <summary>
        /// The assembly executor wizard is offered on ServiceProviderNode only, not on categories.
        /// </summary>
        private void AddAssemblyExecutorWizardCommand()
        {
            ConfigurationUICommand uiCommand;

            // Add AssemblyExecutorWizard Command
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                Resources.AssemblyExecutorWizardCommandText,
                Resources.AssemblyExecutorWizardCommandLongText,
                new AssemblyExecutorWizardCommand(ServiceProvider),
                null
                );

            AddUICommand(uiCommand, typeof(ServiceProviderNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.Services.DatabaseExecutorWizard
        /// <summary>
        /// Builds two commands from one format resource: "Atoms" is put into the first and
        /// "Shields" into the second. The formatted string serves as both caption and long text.
        /// </summary>
        private void AddDatabaseExecutorWizardCommand()
        {
            ConfigurationUICommand uiCommand;

            // Add DatabaseExecutorWizard Command
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                string.Format(Resources.DatabaseExecutorWizardCommandText, "Atoms"),
                string.Format(Resources.DatabaseExecutorWizardCommandText, "Atoms"),
                new DatabaseExecutorWizardCommand(ServiceProvider),
                null
                );

            // One uiCommand object is registered on both ServiceProviderNode and CategoryNode, so
            // both menus share a single DatabaseExecutorWizardCommand instance.
            AddUICommand(uiCommand, typeof(ServiceProviderNode));
            AddUICommand(uiCommand, typeof(CategoryNode));

            // uiCommand is reassigned only after both registrations above, so they keep the atom
            // variant. A new DatabaseExecutorWizardCommand is created for the shields variant.
            uiCommand = ConfigurationUICommand.CreateMultipleUICommand
                (ServiceProvider,
                string.Format(Resources.DatabaseExecutorWizardCommandText, "Shields"),
                string.Format(Resources.DatabaseExecutorWizardCommandText, "Shields"),
                new DatabaseExecutorWizardCommand(ServiceProvider),
                null
                );

            AddUICommand(uiCommand, typeof(ShieldsNode));
        }
        #endregion
        
        #region MS.Services.Configuration.Design.DefinitionGenerators
        /// <summary>
        /// Single-child form, so a service provider holds at most one definition generators node.
        /// </summary>
        private void AddDefinitionGeneratorsCommand()
        {
            this.AddSingleChildNodeCommand(
                Resources.DefinitionGeneratorsCommandText,
                string.Format(Resources.GenericCommandLongText, Resources.DefinitionGeneratorsCommandText),
                typeof(DefinitionGeneratorsNode),
                typeof(ServiceProviderNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.ASDLDefinitionGenerators
        /// <summary>
        /// The ASDL, JSDL, WSDL and help generators use the single-child form under
        /// DefinitionGeneratorsNode. XSLT is the exception.
        /// </summary>
        private void AddASDLDefinitionGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                Resources.ASDLDefinitionGeneratorNodeName,
                string.Format(Resources.GenericCommandLongText, Resources.ASDLDefinitionGeneratorNodeName),
                typeof(ASDLDefinitionGeneratorNode),
                typeof(DefinitionGeneratorsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.JSDLDefinitionGenerators
        private void AddJSDLDefinitionGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                Resources.JSDLDefinitionGeneratorNodeName,
                string.Format(Resources.GenericCommandLongText, Resources.JSDLDefinitionGeneratorNodeName),
                typeof(JSDLDefinitionGeneratorNode),
                typeof(DefinitionGeneratorsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.WSDLDefinitionGenerators
        private void AddWSDLDefinitionGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                Resources.WSDLDefinitionGeneratorNodeName,
                string.Format(Resources.GenericCommandLongText, Resources.WSDLDefinitionGeneratorNodeName),
                typeof(WSDLDefinitionGeneratorNode),
                typeof(DefinitionGeneratorsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.HELPDefinitionGenerators
        private void AddHELPDefinitionGeneratorCommand()
        {
            this.AddSingleChildNodeCommand(
                Resources.HELPDefinitionGeneratorNodeName,
                string.Format(Resources.GenericCommandLongText, Resources.HELPDefinitionGeneratorNodeName),
                typeof(HELPDefinitionGeneratorNode),
                typeof(DefinitionGeneratorsNode));
        }
        #endregion

        #region MS.Services.Configuration.Design.XSLTDefinitionGenerators
        /// <summary>
        /// The multiple-child form lets several XSLT definition generators sit under one
        /// DefinitionGeneratorsNode.
        /// </summary>
        private void AddXSLTDefinitionGeneratorCommand()
        {
            this.AddMultipleChildNodeCommand(
                Resources.XSLTDefinitionGeneratorNodeName,
                string.Format(Resources.GenericCommandLongText, Resources.XSLTDefinitionGeneratorNodeName),
                typeof(XSLTDefinitionGeneratorNode),
                typeof(DefinitionGeneratorsNode));
        }
        #endregion

    }
}
