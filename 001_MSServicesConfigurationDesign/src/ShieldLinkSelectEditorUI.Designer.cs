using System;
using System.Windows.Forms;

namespace MS.Services.Configuration.Design
{
    public partial class ShieldLinkSelectEditorUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.itemsListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // itemsListBox
            // 
            this.itemsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemsListBox.FormattingEnabled = true;
            this.itemsListBox.Location = new System.Drawing.Point(0, 0);
            this.itemsListBox.Name = "itemsListBox";
            this.itemsListBox.Size = new System.Drawing.Size(304, 173);
            this.itemsListBox.Sorted = true;
            this.itemsListBox.TabIndex = 0;
            this.itemsListBox.Click += new System.EventHandler(this.itemsListBox_Click);
            // 
            // ShieldLinkSelectEditorUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.itemsListBox);
            this.Name = "ShieldLinkSelectEditorUI";
            this.Size = new System.Drawing.Size(304, 180);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox itemsListBox;
    }
}
