/*
 * Lets a ShieldLinkParameterNode pick a single input parameter from a dropdown. The editor finds
 * the ParameterCollectionNode three levels up and lists "(none)" plus every Input or InputOutput
 * parameter. It shows them in a ShieldLinkSelectEditorUI and returns the chosen name, with
 * "(none)" turned into an empty string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Defines an editor that can use a dropdown for selecting the values.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	
	public class ShieldLinkParameterSelectEditor : UITypeEditor
	{
		#region Public
		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the GetEditStyle method.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				IWindowsFormsEditorService service = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));
				this.value = value;

				if (service != null)
				{
					shieldLinkParameterNode = (ShieldLinkParameterNode)context.Instance;
					// The search starts at the node's great-grandparent. GetSubNodeNames also
					// accepts a null collection and still returns the "(none)" entry.
					parameterCollectionNode = (ParameterCollectionNode)shieldLinkParameterNode.Hierarchy.FindNodeByType(shieldLinkParameterNode.Parent.Parent.Parent, typeof(ParameterCollectionNode));
					string[] items = GetSubNodeNames(parameterCollectionNode);

					// Because "(none)" is always added, this length check always passes once a
					// service is found.
					if (items != null && items.Length > 0)
					{
						string val = value == null ? string.Empty : value.ToString();
						ShieldLinkSelectEditorUI ctl = new ShieldLinkSelectEditorUI(items, val, service);

						service.DropDownControl(ctl);
						string result = ctl.Result;
						ctl.Dispose();
						// The "(none)" sentinel maps to an empty string, which lets the user clear
						// the value.
						if (result == "(none)") 
						{
							return "";
						}
						return result;
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Gets the editor style used by the <see cref="EditValue"/> method.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>DropDown edit style.</returns>
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion

		#region Private

		private static string[] GetSubNodeNames(ConfigurationNode node)
		{
			ArrayList array = new ArrayList();
			// "(none)" goes first so it is always the top choice.
			array.Add("(none)");
			if (node != null && node.Nodes.Count > 0)
			{
				// Every child of the collection must be a ParameterNode, or the foreach cast
				// throws InvalidCastException.
				foreach (ParameterNode subnode in node.Nodes) 
				{
					// Only Input and InputOutput parameters are listed, and any other direction is
					// left out.
					if (subnode.Direction == ParameterDirection.Input || subnode.Direction == ParameterDirection.InputOutput)
					{
						array.Add(subnode.Name);
					}
				}
			}
			return (string[])array.ToArray(typeof(string));
		}

		#endregion
		
		#region Fields

		private ShieldLinkParameterNode shieldLinkParameterNode;
		private ParameterCollectionNode parameterCollectionNode;
		private object value;

		#endregion
	}
}
