// Stand-in for Enterprise Library 4.x's configuration console, a host program that no registry serves.
// A plain Windows Forms window: it loads the design managers that the assemblies beside it name with
// [assembly: ConfigurationDesignManager(...)], opens the configuration file given on the command line
// (or through File > Open), shows the node tree with each node's registered commands on its context
// menu and the selected node in a property grid, and saves through File > Save.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;

namespace ConfigurationConsole
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new ConsoleForm(args.Length > 0 ? args[0] : null));
        }
    }

    internal class ConsoleForm : Form, IUIService
    {
        private readonly ServiceContainer services = new ServiceContainer();
        private readonly ErrorLogService errorLog = new ErrorLogService();
        private readonly UICommandService commands = new UICommandService();
        private readonly ConfigurationUIHierarchyService hierarchies = new ConfigurationUIHierarchyService();
        private readonly List<ConfigurationDesignManager> managers = new List<ConfigurationDesignManager>();
        private readonly Dictionary<ConfigurationNode, TreeNode> items = new Dictionary<ConfigurationNode, TreeNode>();
        private readonly TreeView tree = new TreeView();
        private readonly PropertyGrid grid = new PropertyGrid();
        private readonly ListBox errors = new ListBox();

        public ConsoleForm(string file)
        {
            Text = "Configuration Console";
            Size = new Size(960, 640);
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.ContextMenuStrip = new ContextMenuStrip();
            tree.ContextMenuStrip.Opening += OnContextMenuOpening;
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { grid.SelectedObject = e.Node.Tag; };
            grid.Dock = DockStyle.Fill;
            grid.PropertyValueChanged += delegate { SyncTree(); };
            errors.Dock = DockStyle.Bottom;
            errors.Height = 90;
            Panel treePanel = new Panel();
            treePanel.Dock = DockStyle.Left;
            treePanel.Width = 320;
            treePanel.Controls.Add(tree);
            Splitter splitter = new Splitter();
            splitter.Dock = DockStyle.Left;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            // The File menu has only Open, Save and Exit. Enterprise Library's console also lets
            // you create a new application configuration.
            fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Open...", null, delegate { OpenFile(); }, Keys.Control | Keys.O));
            fileMenu.DropDownItems.Add(new ToolStripMenuItem("&Save", null, delegate { Save(); }, Keys.Control | Keys.S));
            fileMenu.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, delegate { Close(); }));
            menu.Items.Add(fileMenu);
            MainMenuStrip = menu;
            // 001's Helper.CollapseNode takes Controls[2].Controls[0] as the tree view.
            Controls.AddRange(new Control[] { grid, splitter, treePanel, errors, menu });

            services.AddService(typeof(IUIService), this);
            services.AddService(typeof(IErrorLogService), errorLog);
            services.AddService(typeof(IUICommandService), commands);
            services.AddService(typeof(INodeCreationService), new NodeCreationService());
            services.AddService(typeof(IConfigurationUIHierarchyService), hierarchies);
            LoadDesignManagers();
            if (file != null) Open(file);
        }

        /// <summary>Registers the design managers named by the assemblies in the console's folder.</summary>
        private void LoadDesignManagers()
        {
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                foreach (ConfigurationDesignManagerAttribute attribute in
                    Assembly.LoadFrom(file).GetCustomAttributes(typeof(ConfigurationDesignManagerAttribute), false))
                {
                    ConfigurationDesignManager manager = (ConfigurationDesignManager)Activator.CreateInstance(attribute.ConfigurationDesignManager);
                    manager.Register(services);
                    managers.Add(manager);
                }
            }
        }

        private void OpenFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Configuration files (*.config)|*.config|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK) Open(dialog.FileName);
            }
        }

        private void Open(string file)
        {
            errorLog.ClearErrorLog();
            ConfigurationApplicationNode rootNode = new ConfigurationApplicationNode(Path.GetFullPath(file));
            // Only one hierarchy is held at a time. Opening a file replaces the selected one and
            // empties the tree and the item map, whereas Enterprise Library's console can keep
            // several application configurations open at once.
            hierarchies.SelectedHierarchy = new ConfigurationUIHierarchy(rootNode);
            tree.Nodes.Clear();
            items.Clear();
            foreach (ConfigurationDesignManager manager in managers) manager.Open(services);
            Text = "Configuration Console - " + rootNode.ConfigurationFile;
            ActivateNode(rootNode);
            items[rootNode].Expand();
            DisplayErrorLog(errorLog);
        }

        private void Save()
        {
            if (hierarchies.SelectedHierarchy == null) return;
            errorLog.ClearErrorLog();
            foreach (ConfigurationDesignManager manager in managers) manager.Save(services);
            DisplayErrorLog(errorLog);
        }

        /// <summary>The selected node's registered commands, enabled as their state says.</summary>
        private void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip menu = tree.ContextMenuStrip;
            menu.Items.Clear();
            TreeNode clicked = tree.GetNodeAt(tree.PointToClient(MousePosition));
            if (clicked != null) tree.SelectedNode = clicked;
            ConfigurationNode node = tree.SelectedNode == null ? null : (ConfigurationNode)tree.SelectedNode.Tag;
            if (node != null)
            {
                foreach (ConfigurationUICommand command in commands.GetCommands(node.GetType()))
                {
                    ConfigurationUICommand chosen = command;
                    ToolStripMenuItem item = new ToolStripMenuItem(command.Text, null, delegate { Run(chosen, node); });
                    item.ToolTipText = command.LongText;
                    item.Enabled = command.GetCommandState(node) == CommandState.Enabled;
                    menu.Items.Add(item);
                }
            }
            e.Cancel = menu.Items.Count == 0;
        }

        private void Run(ConfigurationUICommand command, ConfigurationNode node)
        {
            try
            {
                command.Execute(node);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, command.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SyncTree();
            grid.Refresh();
        }

        /// <summary>Brings the tree view in line with the hierarchy, keeping the items that still stand.</summary>
        private void SyncTree()
        {
            if (hierarchies.SelectedHierarchy == null) return;
            Sync(tree.Nodes, new ConfigurationNode[] { hierarchies.SelectedHierarchy.RootNode });
        }

        private void Sync(TreeNodeCollection treeNodes, IList<ConfigurationNode> nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode item;
                if (!items.TryGetValue(nodes[i], out item)) items[nodes[i]] = item = new TreeNode { Tag = nodes[i] };
                if (item.Text != nodes[i].Name) item.Text = nodes[i].Name;
                if (i >= treeNodes.Count || treeNodes[i] != item)
                {
                    if (item.TreeView != null) item.Remove();
                    treeNodes.Insert(i, item);
                }
                Sync(item.Nodes, nodes[i].Nodes);
            }
            while (treeNodes.Count > nodes.Count)
            {
                items.Remove((ConfigurationNode)treeNodes[nodes.Count].Tag);
                treeNodes.RemoveAt(nodes.Count);
            }
        }

        public IWin32Window OwnerWindow
        {
            get { return this; }
        }

        public void BeginUpdate()
        {
            tree.BeginUpdate();
        }

        public void EndUpdate()
        {
            SyncTree();
            tree.EndUpdate();
        }

        public void SetUIDirty(IConfigurationUIHierarchy hierarchy)
        {
            SyncTree();
        }

        public void ActivateNode(ConfigurationNode node)
        {
            SyncTree();
            TreeNode item;
            if (items.TryGetValue(node, out item)) tree.SelectedNode = item;
        }

        public void DisplayErrorLog(IErrorLogService errorLogService)
        {
            errors.Items.Clear();
            foreach (ValidationError error in errorLogService.ValidationErrors) errors.Items.Add(error);
        }

        public void ClearErrorDisplay()
        {
            errors.Items.Clear();
        }
    }
}
