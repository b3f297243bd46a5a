// Stand-in for Enterprise Library's design-time node tree (the configuration console's host library),
// written from the calls that the plug-ins in this repository make.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design
{
    /// <summary>A node of the configuration tree: a name, a parent, ordered children and change events.</summary>
    public abstract class ConfigurationNode : IDisposable
    {
        private string name;
        private ConfigurationNode parent;
        private IConfigurationUIHierarchy hierarchy;
        private readonly ConfigurationNodeCollection nodes = new ConfigurationNodeCollection();

        protected ConfigurationNode() : this(string.Empty)
        {
        }

        // The name is stored, not set through the virtual setter: subclasses are not built yet.
        protected ConfigurationNode(string name)
        {
            this.name = name;
        }

        public event EventHandler<ConfigurationNodeChangedEventArgs> Removed;
        public event EventHandler<ConfigurationNodeChangedEventArgs> Renamed;

        /// <summary>Renaming to a sibling's name is refused; OnRenaming may veto by throwing.</summary>
        public virtual string Name
        {
            get { return name; }
            set
            {
                if (value == name) return;
                if (string.IsNullOrEmpty(value)) throw new ArgumentException("A node needs a name.");
                if (parent != null && parent.nodes[value] != null)
                    throw new InvalidOperationException(string.Format("'{0}' already has a child named '{1}'.", parent.Name, value));
                ConfigurationNodeChangedEventArgs e = new ConfigurationNodeChangedEventArgs(this);
                OnRenaming(e);
                name = value;
                if (parent != null && parent.SortChildren)
                {
                    parent.nodes.Remove(this);
                    parent.nodes.Insert(parent.IndexFor(this), this);
                }
                OnRenamed(e);
            }
        }

        [Browsable(false)]
        public ConfigurationNode Parent
        {
            get { return parent; }
        }

        [Browsable(false)]
        public ConfigurationNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>The tree the node belongs to; setting it sets the whole subtree.</summary>
        [Browsable(false)]
        public IConfigurationUIHierarchy Hierarchy
        {
            get { return hierarchy; }
            set
            {
                hierarchy = value;
                foreach (ConfigurationNode child in nodes) child.Hierarchy = value;
            }
        }

        /// <summary>Children are kept in name order unless this is false (then insertion order).</summary>
        [Browsable(false)]
        public virtual bool SortChildren
        {
            get { return true; }
        }

        /// <summary>Adds a child under a name unique among its siblings; OnChildAdding may veto by throwing.</summary>
        public int AddNode(ConfigurationNode node)
        {
            if (node == null) throw new ArgumentNullException("node");
            string unique = node.Name;
            for (int i = 1; nodes[unique] != null; i++) unique = node.Name + " " + i;
            if (unique != node.Name) node.Name = unique;
            ConfigurationNodeChangedEventArgs e = new ConfigurationNodeChangedEventArgs(node);
            OnChildAdding(e);
            node.parent = this;
            int index = IndexFor(node);
            nodes.Insert(index, node);
            if (hierarchy != null) node.Hierarchy = hierarchy;
            OnChildAdded(e);
            return index;
        }

        private int IndexFor(ConfigurationNode node)
        {
            if (!SortChildren) return nodes.Count;
            int index = 0;
            while (index < nodes.Count && string.Compare(nodes[index].Name, node.Name, StringComparison.CurrentCulture) <= 0) index++;
            return index;
        }

        /// <summary>Moves the node step places among its siblings; a parent that sorts its children keeps name order.</summary>
        public void Move(int step)
        {
            int index = parent.nodes.IndexOf(this) + step;
            if (parent.SortChildren || index < 0 || index >= parent.nodes.Count) return;
            parent.nodes.Remove(this);
            parent.nodes.Insert(index, this);
        }

        /// <summary>
        /// Takes the node and its subtree out of the tree. Only the parent may veto (OnChildRemoving);
        /// every node of the subtree raises its Removed event, so references to it are dropped.
        /// </summary>
        public void Remove()
        {
            ConfigurationNodeChangedEventArgs e = new ConfigurationNodeChangedEventArgs(this);
            OnRemoving(e);
            ConfigurationNode oldParent = parent;
            if (oldParent != null)
            {
                oldParent.OnChildRemoving(e);
                oldParent.nodes.Remove(this);
                parent = null;
            }
            foreach (ConfigurationNode child in new List<ConfigurationNode>(nodes)) child.RemoveFromTree();
            if (oldParent != null) oldParent.OnChildRemoved(e);
            OnRemoved(e);
        }

        private void RemoveFromTree()
        {
            ConfigurationNodeChangedEventArgs e = new ConfigurationNodeChangedEventArgs(this);
            OnRemoving(e);
            foreach (ConfigurationNode child in new List<ConfigurationNode>(nodes)) child.RemoveFromTree();
            OnRemoved(e);
        }

        /// <summary>Reports the properties marked [Required] that hold no value.</summary>
        public virtual void Validate(IList<ValidationError> errors)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
            {
                if (property.Attributes[typeof(RequiredAttribute)] == null) continue;
                object value = property.GetValue(this);
                if (value == null || value as string == string.Empty)
                    errors.Add(new ValidationError(this, property.Name, string.Format("{0} is required.", property.Name)));
            }
        }

        protected virtual void OnChildAdding(ConfigurationNodeChangedEventArgs e) { }
        protected virtual void OnChildAdded(ConfigurationNodeChangedEventArgs e) { }
        protected virtual void OnChildRemoving(ConfigurationNodeChangedEventArgs e) { }
        protected virtual void OnChildRemoved(ConfigurationNodeChangedEventArgs e) { }
        protected virtual void OnRemoving(ConfigurationNodeChangedEventArgs e) { }
        protected virtual void OnRenaming(ConfigurationNodeChangedEventArgs e) { }

        protected virtual void OnRemoved(ConfigurationNodeChangedEventArgs e)
        {
            if (Removed != null) Removed(this, e);
        }

        protected virtual void OnRenamed(ConfigurationNodeChangedEventArgs e)
        {
            if (Renamed != null) Renamed(this, e);
        }

        public override string ToString()
        {
            return Name;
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

    /// <summary>The children of a node, read-only to callers.</summary>
    public class ConfigurationNodeCollection : ReadOnlyCollection<ConfigurationNode>
    {
        internal ConfigurationNodeCollection() : base(new List<ConfigurationNode>())
        {
        }

        public ConfigurationNode this[string name]
        {
            get { return ((List<ConfigurationNode>)Items).Find(delegate(ConfigurationNode n) { return n.Name == name; }); }
        }

        public void ForEach(Action<ConfigurationNode> action)
        {
            ((List<ConfigurationNode>)Items).ForEach(action);
        }

        internal void Insert(int index, ConfigurationNode node)
        {
            Items.Insert(index, node);
        }

        internal void Remove(ConfigurationNode node)
        {
            Items.Remove(node);
        }
    }

    public class ConfigurationNodeChangedEventArgs : EventArgs
    {
        private readonly ConfigurationNode node;

        public ConfigurationNodeChangedEventArgs(ConfigurationNode node)
        {
            this.node = node;
        }

        public ConfigurationNode Node
        {
            get { return node; }
        }
    }

    /// <summary>The root of a tree: the configuration file being edited.</summary>
    public class ConfigurationApplicationNode : ConfigurationNode
    {
        private readonly string configurationFile;

        public ConfigurationApplicationNode(string configurationFile)
            : base("Application Configuration")
        {
            this.configurationFile = configurationFile;
        }

        public string ConfigurationFile
        {
            get { return configurationFile; }
        }
    }

    /// <summary>A node standing for a whole configuration section.</summary>
    public abstract class ConfigurationSectionNode : ConfigurationNode
    {
        private bool requirePermission = true;
        private string protectionProvider;

        protected ConfigurationSectionNode(string name) : base(name)
        {
        }

        public bool RequirePermission
        {
            get { return requirePermission; }
            set { requirePermission = value; }
        }

        /// <summary>The protected-configuration provider the section is saved with (empty: none).</summary>
        public string ProtectionProvider
        {
            get { return protectionProvider; }
            set { protectionProvider = value; }
        }
    }

    /// <summary>Moves the Removed/Renamed handlers of a reference from its old target to its new one.</summary>
    public static class LinkNodeHelper
    {
        public static T CreateReference<T>(T oldNode, T newNode,
            EventHandler<ConfigurationNodeChangedEventArgs> removedHandler,
            EventHandler<ConfigurationNodeChangedEventArgs> renamedHandler) where T : ConfigurationNode
        {
            if (oldNode != null)
            {
                if (removedHandler != null) oldNode.Removed -= removedHandler;
                if (renamedHandler != null) oldNode.Renamed -= renamedHandler;
            }
            if (newNode != null)
            {
                if (removedHandler != null) newNode.Removed += removedHandler;
                if (renamedHandler != null) newNode.Renamed += renamedHandler;
            }
            return newNode;
        }
    }
}
