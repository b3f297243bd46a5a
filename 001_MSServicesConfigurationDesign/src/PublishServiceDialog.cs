using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Publishes the settings that hold the service to another site's configuration file: the
    /// settings are compared with the ones that file holds, every difference is listed, and the
    /// section is written there unless a difference is blocking.
    /// </summary>
    public class PublishServiceDialog : Form
    {
        private readonly TextBox target = new TextBox();
        private readonly ListBox differences = new ListBox();
        private readonly Button publish = new Button { Text = "Publish", Enabled = false };
        private readonly BriteZaSettings settings;

        public PublishServiceDialog(ConfigurationNode node, IServiceProvider serviceProvider, IConfigurationUIHierarchyService hierarchyService, Guid hierarchyId)
        {
            Text = Properties.Resources.PublishServiceCommandText + ": " + node.Name;
            ClientSize = new System.Drawing.Size(600, 400);
            BriteZaSettingsNode settingsNode = Helper.GetServiceProviderNode(node).Parent as BriteZaSettingsNode;
            settings = new BriteZaSettingsBuilder(serviceProvider, settingsNode).Build();

            target.SetBounds(10, 10, 410, 20);
            Button browse = new Button { Text = "Browse...", Left = 430, Top = 8 };
            Button compare = new Button { Text = "Compare", Left = 515, Top = 8 };
            differences.SetBounds(10, 40, 580, 310);
            differences.HorizontalScrollbar = true;
            publish.SetBounds(430, 365, 75, 23);
            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Left = 515, Top = 365 };
            Controls.AddRange(new Control[] { target, browse, compare, differences, publish, close });
            CancelButton = close;

            browse.Click += delegate
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Configuration files (*.config)|*.config" })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        target.Text = dialog.FileName;
            };
            compare.Click += delegate { Compare(); };
            publish.Click += delegate { Publish(); };
        }

        /// <summary>
        /// The target file; with no section yet, everything here is new.
        /// </summary>
        public string TargetFile
        {
            get { return target.Text; }
            set { target.Text = value; }
        }

        /// <summary>
        /// Lists the differences with the target's settings and tells whether they allow a publish.
        /// </summary>
        public List<MSCompareItem> Compare()
        {
            BriteZaSettings published = Open().GetSection(BriteZaSettings.SectionName) as BriteZaSettings;
            List<MSCompareItem> items = settings.Compare(published ?? new BriteZaSettings(), new Stack<string>());
            differences.Items.Clear();
            bool blocking = false;
            foreach (MSCompareItem item in items)
            {
                differences.Items.Add(item.ToString());
                blocking |= item.Priority == ComparePriority.Blocking;
            }
            publish.Enabled = !blocking;
            return items;
        }

        /// <summary>
        /// Writes the settings into the target file in place of its section.
        /// </summary>
        public void Publish()
        {
            ConfigurationDesignManager.WriteSection(target.Text, new ConfigurationSectionInfo(null, settings, BriteZaSettings.SectionName));
            differences.Items.Clear();
            publish.Enabled = false;
        }

        private System.Configuration.Configuration Open()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = target.Text };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
