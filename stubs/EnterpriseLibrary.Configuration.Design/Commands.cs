// Stand-in for Enterprise Library's design-time commands (the configuration console's host library),
// written from the calls that the plug-ins in this repository make.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design
{
    /// <summary>
    /// Menu entries for the configuration tree, kept by node type in a UICommandService that
    /// CommandRegistrar subclasses fill through AddUICommand. Each entry wraps a
    /// ConfigurationNodeCommand whose Execute clears the UI error display, runs ExecuteCore, calls
    /// OnExecuted and then clears the error log. ValidateNodeCommand passes false for
    /// clearErrorLog, so the errors it logs and displays stay in the log after the run. An entry
    /// built with NodeMultiplicity.Disallow and a node type reports Disabled while the node's
    /// hierarchy already contains that type; any other entry reports the state it was given.
    /// </summary>
    public enum CommandState
    {
        Enabled,
        Disabled
    }

    /// <summary>Whether a node may hold more than one child of the command's node type.</summary>
    public enum NodeMultiplicity
    {
        Allow,
        Disallow
    }

    public enum InsertionPoint
    {
        Action,
        New
    }

    /// <summary>The work behind a menu entry, run on one node.</summary>
    public abstract class ConfigurationNodeCommand : IDisposable
    {
        private readonly IServiceProvider serviceProvider;
        private readonly bool clearErrorLog;

        protected ConfigurationNodeCommand(IServiceProvider serviceProvider) : this(serviceProvider, true)
        {
        }

        protected ConfigurationNodeCommand(IServiceProvider serviceProvider, bool clearErrorLog)
        {
            this.serviceProvider = serviceProvider;
            this.clearErrorLog = clearErrorLog;
        }

        protected IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        protected IUIService UIService
        {
            get { return ServiceHelper.GetService<IUIService>(serviceProvider); }
        }

        protected IErrorLogService ErrorLogService
        {
            get { return ServiceHelper.GetService<IErrorLogService>(serviceProvider); }
        }

        protected IConfigurationUIHierarchyService ConfigurationUIHierarchyService
        {
            get { return ServiceHelper.GetService<IConfigurationUIHierarchyService>(serviceProvider); }
        }

        protected IConfigurationUIHierarchy CurrentHierarchy
        {
            get { return ConfigurationUIHierarchyService.SelectedHierarchy; }
        }

        public void Execute(ConfigurationNode node)
        {
            UIService.ClearErrorDisplay();
            ExecuteCore(node);
            OnExecuted(EventArgs.Empty);
            if (clearErrorLog) ErrorLogService.ClearErrorLog();
        }

        protected abstract void ExecuteCore(ConfigurationNode node);

        /// <summary>Runs after ExecuteCore.</summary>
        protected virtual void OnExecuted(EventArgs e)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>Creates a child of the given type (public parameterless constructor) under the node.</summary>
    public class AddChildNodeCommand : ConfigurationNodeCommand
    {
        private readonly Type childType;
        private ConfigurationNode childNode;

        public AddChildNodeCommand(IServiceProvider serviceProvider, Type childType) : base(serviceProvider)
        {
            this.childType = childType;
        }

        /// <summary>The node the last run added.</summary>
        public ConfigurationNode ChildNode
        {
            get { return childNode; }
        }

        protected override void ExecuteCore(ConfigurationNode node)
        {
            childNode = (ConfigurationNode)Activator.CreateInstance(childType);
            node.AddNode(childNode);
            UIService.SetUIDirty(node.Hierarchy);
            UIService.ActivateNode(childNode);
        }
    }

    public class RemoveNodeCommand : ConfigurationNodeCommand
    {
        public RemoveNodeCommand(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        protected override void ExecuteCore(ConfigurationNode node)
        {
            ConfigurationNode parent = node.Parent;
            node.Remove();
            UIService.SetUIDirty(node.Hierarchy);
            if (parent != null) UIService.ActivateNode(parent);
        }
    }

    /// <summary>Moves the node up (-1) or down (+1) among its siblings.</summary>
    public class MoveNodeCommand : ConfigurationNodeCommand
    {
        private readonly int step;

        public MoveNodeCommand(IServiceProvider serviceProvider, int step) : base(serviceProvider)
        {
            this.step = step;
        }

        protected override void ExecuteCore(ConfigurationNode node)
        {
            node.Move(step);
            UIService.SetUIDirty(node.Hierarchy);
            UIService.ActivateNode(node);
        }
    }

    /// <summary>Validates the node and its subtree, logs what is wrong and shows the log.</summary>
    public class ValidateNodeCommand : ConfigurationNodeCommand
    {
        public ValidateNodeCommand(IServiceProvider serviceProvider) : base(serviceProvider, false)
        {
        }

        protected override void ExecuteCore(ConfigurationNode node)
        {
            List<ValidationError> errors = new List<ValidationError>();
            Validate(node, errors);
            ErrorLogService.ClearErrorLog();
            foreach (ValidationError error in errors) ErrorLogService.LogError(error);
            UIService.DisplayErrorLog(ErrorLogService);
        }

        private static void Validate(ConfigurationNode node, IList<ValidationError> errors)
        {
            node.Validate(errors);
            foreach (ConfigurationNode child in node.Nodes) Validate(child, errors);
        }
    }

    /// <summary>A menu entry: its texts, its state for a node and the command it runs (shortcut, place and icon are inert).</summary>
    public class ConfigurationUICommand
    {
        private readonly string text;
        private readonly string longText;
        private readonly CommandState commandState;
        private readonly NodeMultiplicity nodeMultiplicity;
        private readonly ConfigurationNodeCommand command;
        private readonly Type nodeType;

        public ConfigurationUICommand(IServiceProvider serviceProvider, string text, string longText, CommandState commandState,
            ConfigurationNodeCommand command, Shortcut shortcut, InsertionPoint insertionPoint, Icon icon)
            : this(serviceProvider, text, longText, commandState, NodeMultiplicity.Allow, command, null, shortcut, insertionPoint, icon)
        {
        }

        public ConfigurationUICommand(IServiceProvider serviceProvider, string text, string longText, CommandState commandState,
            NodeMultiplicity nodeMultiplicity, ConfigurationNodeCommand command, Type nodeType, Shortcut shortcut,
            InsertionPoint insertionPoint, Icon icon)
        {
            this.text = text;
            this.longText = longText;
            this.commandState = commandState;
            this.nodeMultiplicity = nodeMultiplicity;
            this.command = command;
            this.nodeType = nodeType;
        }

        /// <summary>An entry that adds a node of nodeType, offered while the node holds none.</summary>
        public static ConfigurationUICommand CreateSingleUICommand(IServiceProvider serviceProvider, string text, string longText,
            ConfigurationNodeCommand command, Type nodeType)
        {
            return new ConfigurationUICommand(serviceProvider, text, longText, CommandState.Enabled, NodeMultiplicity.Disallow,
                command, nodeType, Shortcut.None, InsertionPoint.New, null);
        }

        public static ConfigurationUICommand CreateMultipleUICommand(IServiceProvider serviceProvider, string text, string longText,
            ConfigurationNodeCommand command, Type nodeType)
        {
            return new ConfigurationUICommand(serviceProvider, text, longText, CommandState.Enabled, NodeMultiplicity.Allow,
                command, nodeType, Shortcut.None, InsertionPoint.New, null);
        }

        public string Text
        {
            get { return text; }
        }

        public string LongText
        {
            get { return longText; }
        }

        public virtual CommandState GetCommandState(ConfigurationNode node)
        {
            if (nodeMultiplicity == NodeMultiplicity.Disallow && nodeType != null && node.Hierarchy != null
                && node.Hierarchy.ContainsNodeType(node, nodeType))
            {
                return CommandState.Disabled;
            }
            return commandState;
        }

        public void Execute(ConfigurationNode node)
        {
            command.Execute(node);
        }
    }

    /// <summary>The menu entries registered per node type.</summary>
    public interface IUICommandService
    {
        void AddCommand(Type nodeType, ConfigurationUICommand command);
        IList<ConfigurationUICommand> GetCommands(Type nodeType);
    }

    public class UICommandService : IUICommandService
    {
        private readonly Dictionary<Type, List<ConfigurationUICommand>> commands = new Dictionary<Type, List<ConfigurationUICommand>>();

        public void AddCommand(Type nodeType, ConfigurationUICommand command)
        {
            if (!commands.ContainsKey(nodeType)) commands[nodeType] = new List<ConfigurationUICommand>();
            commands[nodeType].Add(command);
        }

        public IList<ConfigurationUICommand> GetCommands(Type nodeType)
        {
            List<ConfigurationUICommand> registered;
            return commands.TryGetValue(nodeType, out registered) ? registered.AsReadOnly() : new List<ConfigurationUICommand>().AsReadOnly();
        }
    }

    /// <summary>Base of the plug-ins' registrars of menu entries.</summary>
    public abstract class CommandRegistrar
    {
        private readonly IServiceProvider serviceProvider;

        protected CommandRegistrar(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        protected IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        public abstract void Register();

        protected void AddUICommand(ConfigurationUICommand command, Type registerType)
        {
            ServiceHelper.GetService<IUICommandService>(serviceProvider).AddCommand(registerType, command);
        }

        /// <summary>Remove and Validate entries.</summary>
        protected void AddDefaultCommands(Type registerType)
        {
            AddUICommand(new ConfigurationUICommand(serviceProvider, "Remove", "Remove this node", CommandState.Enabled,
                new RemoveNodeCommand(serviceProvider), Shortcut.Del, InsertionPoint.Action, null), registerType);
            AddUICommand(new ConfigurationUICommand(serviceProvider, "Validate", "Validate this node", CommandState.Enabled,
                new ValidateNodeCommand(serviceProvider), Shortcut.None, InsertionPoint.Action, null), registerType);
        }

        /// <summary>Move Up and Move Down entries (a parent that sorts its children keeps name order).</summary>
        protected void AddMoveUpDownCommands(Type registerType)
        {
            AddUICommand(new ConfigurationUICommand(serviceProvider, "Move Up", "Move this node up", CommandState.Enabled,
                new MoveNodeCommand(serviceProvider, -1), Shortcut.CtrlU, InsertionPoint.Action, null), registerType);
            AddUICommand(new ConfigurationUICommand(serviceProvider, "Move Down", "Move this node down", CommandState.Enabled,
                new MoveNodeCommand(serviceProvider, 1), Shortcut.CtrlD, InsertionPoint.Action, null), registerType);
        }

        protected void AddSingleChildNodeCommand(string text, string longText, Type childType, Type registerType)
        {
            AddUICommand(ConfigurationUICommand.CreateSingleUICommand(serviceProvider, text, longText,
                new AddChildNodeCommand(serviceProvider, childType), childType), registerType);
        }

        protected void AddMultipleChildNodeCommand(string text, string longText, Type childType, Type registerType)
        {
            AddMultipleChildNodeCommand(text, longText, childType, childType, registerType);
        }

        protected void AddMultipleChildNodeCommand(string text, string longText, Type childType, Type nodeType, Type registerType)
        {
            AddUICommand(ConfigurationUICommand.CreateMultipleUICommand(serviceProvider, text, longText,
                new AddChildNodeCommand(serviceProvider, childType), nodeType), registerType);
        }
    }
}
