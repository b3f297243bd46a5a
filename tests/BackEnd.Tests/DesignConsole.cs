/*
 * Hosts the Enterprise Library configuration design managers for tests, with no window. The
 * constructor fills a service container with the UI, error-log, command, node-creation and
 * hierarchy services, makes a root application node for the given file and selects a hierarchy
 * over it. It then creates one manager for each design-manager attribute on the given types'
 * assemblies and registers them all. Open and Save run every manager in list order against this
 * provider and fail the test if validation errors were logged. Command, Get and Set let tests
 * drive nodes the way the console's menus and property grid do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The console's part for the design tests: its services, one open file, and the design managers
    /// that the given types' assemblies name by their attribute, registered. The window does nothing.
    /// </summary>
    internal class DesignConsole : IUIService, IServiceProvider
    {
        /// <summary>
        /// Managers and nodes reach these services through GetService, so the registrations in the
        /// constructor must come before any manager's Register call.
        /// </summary>
        readonly ServiceContainer services = new ServiceContainer();
        public readonly ErrorLogService Errors = new ErrorLogService();
        public readonly UICommandService Commands = new UICommandService();
        public readonly List<ConfigurationDesignManager> Managers = new List<ConfigurationDesignManager>();
        public readonly List<ConfigurationNode> Activated = new List<ConfigurationNode>();
        public readonly ConfigurationApplicationNode Root;

        public DesignConsole(string file, params Type[] blocks)
        {
            var hierarchies = new ConfigurationUIHierarchyService();
            services.AddService(typeof(IUIService), this);
            services.AddService(typeof(IErrorLogService), Errors);
            services.AddService(typeof(IUICommandService), Commands);
            services.AddService(typeof(INodeCreationService), new NodeCreationService());
            services.AddService(typeof(IConfigurationUIHierarchyService), hierarchies);
            Root = new ConfigurationApplicationNode(file);
            // Selected before any manager registers or opens, so a manager that asks for the
            // selected hierarchy finds the one rooted at Root.
            hierarchies.SelectedHierarchy = new ConfigurationUIHierarchy(Root);
            // Two types from the same assembly add that assembly's managers twice, so pass one
            // type per assembly.
            foreach (Type block in blocks)
                foreach (ConfigurationDesignManagerAttribute attribute in block.Assembly.GetCustomAttributes(typeof(ConfigurationDesignManagerAttribute), false))
                    Managers.Add((ConfigurationDesignManager)Activator.CreateInstance(attribute.ConfigurationDesignManager));
            Managers.ForEach(m => m.Register(this));
        }

        public void Open()
        {
            Managers.ForEach(m => m.Open(this));
            // Errors is never cleared, so errors logged during Open also make a later Save fail.
            Assert.Empty(Errors.ValidationErrors);
        }

        public void Save()
        {
            Managers.ForEach(m => m.Save(this));
            Assert.Empty(Errors.ValidationErrors.Select(e => e.Message));
        }

        public ConfigurationUICommand Command(ConfigurationNode node, string text)
        {
            // Single throws unless exactly one command for the node's runtime type carries exactly
            // this text.
            return Commands.GetCommands(node.GetType()).Single(c => c.Text == text);
        }

        // The plug-ins' internal node classes, found by their (base) type's name.
        public static bool Is(ConfigurationNode node, string type)
        {
            // Walks from the runtime type up through its base types comparing simple names only,
            // so namespaces are ignored and a subclass of the named type also matches.
            for (Type t = node.GetType(); t != null; t = t.BaseType)
                if (t.Name == type) return true;
            return false;
        }

        // What the property grid does.
        public static object Get(ConfigurationNode node, string property)
        {
            // If no property has this name, the indexer gives null and the call throws.
            return TypeDescriptor.GetProperties(node)[property].GetValue(node);
        }

        public static void Set(ConfigurationNode node, string property, object value)
        {
            TypeDescriptor.GetProperties(node)[property].SetValue(node, value);
        }

        public object GetService(Type serviceType) { return services.GetService(serviceType); }
        public IWin32Window OwnerWindow { get { return null; } }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void SetUIDirty(IConfigurationUIHierarchy hierarchy) { }
        /// <summary>
        /// Records activated nodes instead of showing them, so tests can check which node a command
        /// selected.
        /// </summary>
        public void ActivateNode(ConfigurationNode node) { Activated.Add(node); }
        public void DisplayErrorLog(IErrorLogService errorLogService) { }
        public void ClearErrorDisplay() { }
    }
}
