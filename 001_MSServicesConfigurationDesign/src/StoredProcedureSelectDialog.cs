/*
 * Lets the user choose one connection string from the nodes passed in and check stored procedures
 * of that connection's database. Each change of connection reloads the procedure list through
 * Helper.GetProcedureNames, and the two properties read the current selection after the dialog
 * closes.
 */
using System.Collections;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Picks a SQL Server connection string and the stored procedures of its database that the
    /// wizard turns into atoms or shields.
    /// </summary>
    public class StoredProcedureSelectDialog : Form
    {
        private readonly ComboBox connections = new ComboBox();
        private readonly CheckedListBox procedures = new CheckedListBox();

        public StoredProcedureSelectDialog(ConfigurationNode node, ArrayList connectionStringSettingsNodes)
        {
            Text = node.Name;
            ClientSize = new System.Drawing.Size(360, 400);
            connections.DropDownStyle = ComboBoxStyle.DropDownList;
            // The list shows each node's Name rather than its ToString.
            connections.DisplayMember = "Name";
            connections.SetBounds(10, 10, 340, 20);
            procedures.SetBounds(10, 40, 340, 310);
            procedures.CheckOnClick = true;
            // Checks made under one connection are lost when another is picked, because the list
            // is cleared and refilled.
            connections.SelectedIndexChanged += delegate
            {
                procedures.Items.Clear();
                procedures.Items.AddRange(Helper.GetProcedureNames(ConnectionStringSettingsNode));
            };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 190, Top = 365 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 275, Top = 365 };
            Controls.AddRange(new Control[] { connections, procedures, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            foreach (ConnectionStringSettingsNode settings in connectionStringSettingsNodes)
                connections.Items.Add(settings);
            // Fires SelectedIndexChanged, which loads the first connection's procedures; an empty
            // list of nodes makes this throw ArgumentOutOfRangeException.
            connections.SelectedIndex = 0;
        }

        public ConnectionStringSettingsNode ConnectionStringSettingsNode
        {
            get { return (ConnectionStringSettingsNode)connections.SelectedItem; }
        }

        /// <summary>
        /// The names of the checked stored procedures.
        /// </summary>
        public ArrayList StoredProcedures
        {
            // A new ArrayList on each read, holding the items checked at that moment.
            get { return new ArrayList(procedures.CheckedItems); }
        }
    }
}
