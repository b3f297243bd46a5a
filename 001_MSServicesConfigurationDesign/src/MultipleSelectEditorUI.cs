/*
 * Shows a dropdown checklist of choices and reports which ones the user ticked. The three-argument
 * constructor splits the current comma-separated value into trimmed entries, and DisplayList ticks
 * each sorted item that exactly equals one of them. Either button closes the dropdown through the
 * editor service, which lets the waiting editor read Result; Cancel first lists and ticks the
 * original entries alone, so Result gives them back.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// User control for adding various design-time capabilities to the MS Service Configuration tool.
	/// </summary>
	
	public class MultipleSelectEditorUI : UserControl
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="MultipleSelectEditorUI"/>.
		/// </summary>
		public MultipleSelectEditorUI()
		{
			// The three-argument constructor chains here, so the list box and buttons exist before
			// DisplayList fills them.
			InitializeComponent();
		}
		/// <summary>
		/// Creates a new instance of <see cref="MultipleSelectEditorUI"/>.
		/// </summary>
		/// <param name="items">list of items to which can be added.</param>
		/// <param name="val">current value (a string array comma separated) containing values for the selected items.</param>
		/// <param name="service">instance of <see cref="IWindowsFormsEditorService"/> object to provide dropdown service.</param>
		public MultipleSelectEditorUI(string[] items, string val, IWindowsFormsEditorService service) : this()
		{
			this.service = service;
			this.items = items;
			// A null or empty value leaves nothing ticked. For example, " A, B" becomes ["A", "B"]
			// after the trim below, so the items "A" and "B" start ticked.
			if (val != null && val.Length > 0)
			{
				values = val.Split(',');
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = values[i].Trim();
				}
			}
			else
			{
				values = new string[0];
			}
			DisplayList();
		}

		#endregion

		#region Event handlers

		private void OKButton_Click(object sender, EventArgs e)
		{
			// Closing the dropdown ends the DropDownControl call in the editor, which then reads
			// Result.
			service.CloseDropDown();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			items = values;
			DisplayList();
			service.CloseDropDown();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>Array of selected items.</value>
		public string[] Result
		{
			get 
			{
				// Result is read straight from the ticked rows, so it comes out in sorted display
				// order, not in the order of the original value.
				int count = itemsCheckedListBox.CheckedItems.Count;
				string[] result = new string[count];
				for (int i = 0; i < count; i++)
				{
					result[i] = itemsCheckedListBox.CheckedItems[i].ToString();
				}
				return result;
			}
		}

		#endregion

		#region Protected

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="MultipleSelectEditorUI"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private
		private void DisplayList()
		{
			itemsCheckedListBox.Items.Clear();
			// This sorts the caller's array in place, because items holds the same reference that
			// was passed to the constructor.
			Array.Sort(items);

			foreach (string item in items)
			{
				bool isChecked = false;
				// Matching is exact, case-sensitive string equality. A duplicated item gives two
				// rows, and both are ticked if either matches.
				foreach (string val in values)
				{
					if (val == item) 
					{
						isChecked = true;
						break;
					}
				}

				itemsCheckedListBox.Items.Add(item, isChecked);
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.itemsCheckedListBox = new System.Windows.Forms.CheckedListBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// itemsCheckedListBox
			// 
			this.itemsCheckedListBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.itemsCheckedListBox.FormattingEnabled = true;
			this.itemsCheckedListBox.Location = new System.Drawing.Point(0, 0);
			this.itemsCheckedListBox.Name = "itemsCheckedListBox";
			this.itemsCheckedListBox.Size = new System.Drawing.Size(304, 169);
			this.itemsCheckedListBox.TabIndex = 0;
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(3, 172);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(226, 172);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// MultipleSelectEditorUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.itemsCheckedListBox);
			this.Name = "MultipleSelectEditorUI";
			this.Size = new System.Drawing.Size(304, 198);
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields
		/// <summary>
		/// This is set only by the three-argument constructor.
		/// </summary>
		private IWindowsFormsEditorService service;
		private string[] items;
		private string[] values;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private CheckedListBox itemsCheckedListBox;
		private Button OKButton;
		private Button cancelButton;
		#endregion
	}
}
