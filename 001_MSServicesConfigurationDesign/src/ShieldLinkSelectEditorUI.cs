/*
 * Drop-down list used by a property editor. It fills a sorted list box with the given strings and
 * preselects the current value. As soon as the user clicks, it closes the drop-down through the
 * editor service, and Result then holds the clicked string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// The drop-down UI for selecting one item from a list
    /// </summary>
    public partial class ShieldLinkSelectEditorUI : System.Windows.Forms.UserControl
    {
        public ShieldLinkSelectEditorUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control with the items to show and the current value
        /// </summary>
        /// <param name="service">The editor service reference</param>
        /// <param name="items">List of strings for the items to display</param>
        /// <param name="val">The value already selected</param>
        public ShieldLinkSelectEditorUI(string[] items, string val, IWindowsFormsEditorService service) : this()
        {
            this.service = service;
            this.items = items;
            // Only a non-empty current value replaces the field's initial value before that field
            // is used for preselection.
            if (val != null && val.Length > 0)
            {
                this.selectedValue = val;
            }
            DisplayList();
        }

        /// <summary>
        /// What did the user select?
        /// </summary>
        public string Result
        {
            // Returns null when no item is selected.
            get { return (string)itemsListBox.SelectedItem; }
        }

        /// <summary>
        /// user selected an item
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void itemsListBox_Click(object sender, EventArgs e)
        {
            // A click ends the edit immediately, including a click on the item that was already
            // selected.
            service.CloseDropDown();
        }

        /// <summary>
        /// build the list to show the options in
        /// </summary>
        private void DisplayList()
        {
            itemsListBox.Items.Clear();
            itemsListBox.Items.AddRange(items);
            itemsListBox.SelectedItem = selectedValue;
        }

        private string selectedValue = "";

        private IWindowsFormsEditorService service;
        private string[] items;
    }
}
