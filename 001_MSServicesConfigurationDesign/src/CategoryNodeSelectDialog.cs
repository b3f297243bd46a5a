using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Lets the user pick the service, or one of its categories, that a node moves to.
    /// </summary>
    public class CategoryNodeSelectDialog : Form
    {
        private readonly TreeView tree = new TreeView();
        private ConfigurationNode selected;

        public CategoryNodeSelectDialog(ConfigurationNode node)
        {
            Text = Properties.Resources.MoveToCategoryNodeCommandText;
            ClientSize = new System.Drawing.Size(320, 360);
            tree.SetBounds(10, 10, 300, 300);
            tree.HideSelection = false;
            ServiceProviderNode service = Helper.GetServiceProviderNode(node);
            TreeNode root = Add(tree.Nodes, service, node);
            root.ExpandAll();
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { selected = (ConfigurationNode)e.Node.Tag; };
            tree.SelectedNode = root;
            selected = service;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 150, Top = 325 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 235, Top = 325 };
            Controls.AddRange(new Control[] { tree, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The chosen service or category node (kept when chosen: Mono's closed tree view has no selection).
        /// </summary>
        public ConfigurationNode Node
        {
            get { return selected; }
        }

        // The moved node's own subtree is left out: a category cannot move into itself.
        private static TreeNode Add(TreeNodeCollection items, ConfigurationNode node, ConfigurationNode moved)
        {
            TreeNode item = items.Add(node.Name);
            item.Tag = node;
            foreach (ConfigurationNode child in node.Nodes)
                if (child is CategoryNode && child != moved)
                    Add(item.Nodes, child, moved);
            return item;
        }
    }
}
