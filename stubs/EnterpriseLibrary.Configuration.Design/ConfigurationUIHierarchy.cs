// Stand-in for Enterprise Library's design-time hierarchy and host services (the configuration
// console's host library), written from the calls that the plug-ins in this repository make.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design
{
    /// <summary>One open configuration file: its root node and searches over its tree.</summary>
    public interface IConfigurationUIHierarchy
    {
        Guid Id { get; }
        ConfigurationApplicationNode RootNode { get; }
        ConfigurationNode FindNodeByType(Type type);
        ConfigurationNode FindNodeByType(ConfigurationNode parent, Type type);
        IList<ConfigurationNode> FindNodesByType(Type type);
        IList<ConfigurationNode> FindNodesByType(ConfigurationNode parent, Type type);
        ConfigurationNode FindNodeByName(ConfigurationNode parent, string name);
        bool ContainsNodeType(ConfigurationNode parent, Type type);
    }

    /// <summary>
    /// Searches cover the descendants of parent (parent itself excluded; null means the whole tree)
    /// in tree order, and a type matches its subclasses too.
    /// </summary>
    public class ConfigurationUIHierarchy : IConfigurationUIHierarchy
    {
        private readonly Guid id = Guid.NewGuid();
        private readonly ConfigurationApplicationNode rootNode;

        public ConfigurationUIHierarchy(ConfigurationApplicationNode rootNode)
        {
            this.rootNode = rootNode;
            rootNode.Hierarchy = this;
        }

        public Guid Id
        {
            get { return id; }
        }

        public ConfigurationApplicationNode RootNode
        {
            get { return rootNode; }
        }

        public ConfigurationNode FindNodeByType(Type type)
        {
            return FindNodeByType(null, type);
        }

        public ConfigurationNode FindNodeByType(ConfigurationNode parent, Type type)
        {
            IList<ConfigurationNode> found = FindNodesByType(parent, type);
            return found.Count == 0 ? null : found[0];
        }

        public IList<ConfigurationNode> FindNodesByType(Type type)
        {
            return FindNodesByType(null, type);
        }

        public IList<ConfigurationNode> FindNodesByType(ConfigurationNode parent, Type type)
        {
            return Find(parent, delegate(ConfigurationNode n) { return type.IsInstanceOfType(n); });
        }

        public ConfigurationNode FindNodeByName(ConfigurationNode parent, string name)
        {
            IList<ConfigurationNode> found = Find(parent, delegate(ConfigurationNode n) { return n.Name == name; });
            return found.Count == 0 ? null : found[0];
        }

        public bool ContainsNodeType(ConfigurationNode parent, Type type)
        {
            return FindNodeByType(parent, type) != null;
        }

        private IList<ConfigurationNode> Find(ConfigurationNode parent, Predicate<ConfigurationNode> match)
        {
            List<ConfigurationNode> found = new List<ConfigurationNode>();
            Collect(parent ?? rootNode, match, found);
            return found;
        }

        private static void Collect(ConfigurationNode node, Predicate<ConfigurationNode> match, List<ConfigurationNode> found)
        {
            foreach (ConfigurationNode child in node.Nodes)
            {
                if (match(child)) found.Add(child);
                Collect(child, match, found);
            }
        }
    }

    /// <summary>Knows which open hierarchy the user works on.</summary>
    public interface IConfigurationUIHierarchyService
    {
        IConfigurationUIHierarchy SelectedHierarchy { get; set; }
    }

    public class ConfigurationUIHierarchyService : IConfigurationUIHierarchyService
    {
        public IConfigurationUIHierarchy SelectedHierarchy { get; set; }
    }

    /// <summary>What the host's window does for commands: tree refresh, selection and error display.</summary>
    public interface IUIService
    {
        IWin32Window OwnerWindow { get; }
        void BeginUpdate();
        void EndUpdate();
        void SetUIDirty(IConfigurationUIHierarchy hierarchy);
        void ActivateNode(ConfigurationNode node);
        void DisplayErrorLog(IErrorLogService errorLogService);
        void ClearErrorDisplay();
    }

    /// <summary>Errors found by validation, open or save, until cleared.</summary>
    public interface IErrorLogService
    {
        IList<ValidationError> ValidationErrors { get; }
        void LogError(ValidationError error);
        void ClearErrorLog();
    }

    public class ErrorLogService : IErrorLogService
    {
        private readonly List<ValidationError> errors = new List<ValidationError>();

        public IList<ValidationError> ValidationErrors
        {
            get { return errors.AsReadOnly(); }
        }

        public void LogError(ValidationError error)
        {
            errors.Add(error);
        }

        public void ClearErrorLog()
        {
            errors.Clear();
        }
    }

    /// <summary>Looks up the host's services.</summary>
    public static class ServiceHelper
    {
        public static IConfigurationUIHierarchy GetCurrentHierarchy(IServiceProvider serviceProvider)
        {
            return GetService<IConfigurationUIHierarchyService>(serviceProvider).SelectedHierarchy;
        }

        public static ConfigurationApplicationNode GetCurrentRootNode(IServiceProvider serviceProvider)
        {
            IConfigurationUIHierarchy hierarchy = GetCurrentHierarchy(serviceProvider);
            return hierarchy == null ? null : hierarchy.RootNode;
        }

        /// <summary>Throws when the host did not register the service.</summary>
        public static T GetService<T>(IServiceProvider serviceProvider)
        {
            object service = serviceProvider.GetService(typeof(T));
            if (service == null) throw new InvalidOperationException("The host provides no " + typeof(T).Name + ".");
            return (T)service;
        }
    }
}
