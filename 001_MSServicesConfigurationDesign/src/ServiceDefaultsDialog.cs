/*
 * Collects a new service's name and the parts of its address in a fixed-size dialog and joins the
 * parts into URL. The six inputs are laid out in one loop, a row every 30 pixels with a label
 * beside each; the properties read and write the controls directly, so values can be preset before
 * the dialog is shown and read after it closes.
 */
using System;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Asks for the name and address of a new service; URL is the address the service's name
    /// is appended to, as in "http://www.computer.com:80/Path/".
    /// </summary>
    public class ServiceDefaultsDialog : Form
    {
        private readonly TextBox name = new TextBox();
        private readonly ComboBox protocol = new ComboBox();
        private readonly TextBox computer = new TextBox();
        private readonly TextBox domain = new TextBox();
        private readonly NumericUpDown port = new NumericUpDown();
        private readonly TextBox path = new TextBox();

        public ServiceDefaultsDialog()
        {
            Text = "Service";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(360, 230);
            protocol.DropDownStyle = ComboBoxStyle.DropDownList;
            // The choices are the member names of ProtocolType, so Protocol reads back one of
            // those names as a string.
            protocol.Items.AddRange(Enum.GetNames(typeof(ProtocolType)));
            protocol.SelectedItem = ProtocolType.http.ToString();
            port.Maximum = 65535;
            port.Value = 80;
            name.Text = Properties.Resources.DefaultServiceName;
            computer.Text = "www";
            domain.Text = "computer.com";
            path.Text = "/Path";
            int y = 10;
            foreach (Control c in new Control[] { name, protocol, computer, domain, port, path })
            {
                // y / 30 is the row index: y runs 10, 40, 70 and so on, so the division gives 0 to
                // 5 and picks the label for that control's row.
                string[] labels = { "Name", "Protocol", "Computer", "Domain", "Port", "Path" };
                Controls.Add(new Label { Text = labels[y / 30], Left = 10, Top = y + 3, Width = 90 });
                c.SetBounds(110, y, 240, 20);
                Controls.Add(c);
                y += 30;
            }
            // After six rows y is 190, so the buttons sit at 200.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 190, Top = y + 10 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 275, Top = y + 10 };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string ServiceName { get { return name.Text; } set { name.Text = value; } }
        public string Protocol { get { return (string)protocol.SelectedItem; } set { protocol.SelectedItem = value; } }
        public string Computer { get { return computer.Text; } set { computer.Text = value; } }
        public string Domain { get { return domain.Text; } set { domain.Text = value; } }
        /// <summary>
        /// Setting a value outside 0 to 65535 makes NumericUpDown throw.
        /// </summary>
        public int Port { get { return (int)port.Value; } set { port.Value = value; } }
        public string Path { get { return path.Text; } set { path.Text = value; } }

        public string URL
        {
            get
            {
                return string.Format("{0}://{1}{2}:{3}{4}/", Protocol, Computer,
                    Domain.Length == 0 ? "" : "." + Domain, Port, Path);
            }
        }
    }
}
