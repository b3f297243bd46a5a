/*
 * Lets a property grid edit a multi-valued string through a MultipleSelectEditorUI dropdown. The
 * editor then joins the ticked entries back into a ", "-separated string. The choices come from
 * enum names when the property carries a ReferenceTypeAttribute naming an enum. Otherwise they are
 * chosen by the property's TextAttribute value: a web request for names ending in "User", the
 * names of sibling parameters, or the extensions of sibling generators. EditValue must store
 * currentNode before GetList runs, because GetConfigSection reads it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Defines an editor that can use a dropdown for selecting the values.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	
	public class MultipleSelectEditor : UITypeEditor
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
			// A missing provider, a missing editor service or an empty list return the value unchanged.
			if (provider != null)
			{
				IWindowsFormsEditorService service = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));
				this.value = value;

				if (service != null)
				{
					// context.Instance must be a ConfigurationNode, or the cast throws.
					currentNode = (ConfigurationNode)context.Instance;
					// Get list from source
					string[] items = GetList(context);

					if (items != null && items.Length > 0)
					{
						string val = value == null ? string.Empty : value.ToString();
						MultipleSelectEditorUI ctl = new MultipleSelectEditorUI(items, val, service);

						// This blocks until the dropdown UI calls CloseDropDown.
						service.DropDownControl(ctl);
						string[] newValue = ctl.Result;
						ctl.Dispose();
						
						if (newValue == null)
						{
							return "";
						}

						// Each entry is prefixed with ", " and the first two characters are
						// dropped afterwards. For example, ["A", "B"] gives ", A, B" and then "A,
						// B". No ticks give "".
						string joined = "";
						foreach (string entry in newValue)
						{
							joined += ", " + entry;
						}
						joined = joined.Length > 1 ? joined.Substring(2) : "";
						// An enum property (flags) takes the joined names back as its value.
						return value is Enum ? Enum.Parse(value.GetType(), joined.Length == 0 ? "0" : joined) : joined;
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

		private string[] GetList(ITypeDescriptorContext context)
		{
			// Enum names take precedence, and the config-section lookup runs only when they yield
			// null.
			string[] items = GetReferenceType(context);
			if (items == null)
			{
				items = GetConfigSection(context);
			}
			return items;
		}

		private string[] GetReferenceType(ITypeDescriptorContext context)
		{
			Type type = null;
			// The first ReferenceTypeAttribute found wins.
			foreach (Attribute attrib in context.PropertyDescriptor.Attributes)
			{
				if (attrib is ReferenceTypeAttribute)
				{
					type = ((ReferenceTypeAttribute)attrib).ReferenceType;
					break;
				}
			}

			// A reference type that is not an enum yields null, so GetList falls through to the
			// config section.
			if (type != null && type.IsEnum == true)
			{
				return Enum.GetNames(type);
			}

			return null;
		}
		private string[] GetConfigSection(ITypeDescriptorContext context)
		{
			// Without a TextAttribute the name stays empty and matches no branch. The result is
			// then an empty array, so EditValue returns the value unchanged.
			string name = "";
			foreach (Attribute attrib in context.PropertyDescriptor.Attributes)
			{
				if (attrib is TextAttribute)
				{
					name = ((TextAttribute)attrib).Value;
					break;
				}
			}

			string roleProvider = "";
			string roleURL = "";
			ServiceProviderNode userNode;

			// The role provider is read from the parent ServiceProviderNode, and the base URL from
			// that node's parent BriteZaSettingsNode. An empty provider gives an empty list
			// without any request.
			if (name.EndsWith("User"))
			{
				userNode = Helper.GetServiceProviderNode(currentNode);
				if (userNode != null)
				{
					roleProvider = userNode.UserRolesProvider;
				}
				roleURL = ((userNode.Parent as BriteZaSettingsNode).SecurityURL);
				if (roleProvider.Length == 0)
				{
					return new string[] {};
				}
				// The query appends the property name, the current tick count and the role
				// provider to SecurityURL, so the URL differs on every call. The response is split
				// on CRLF and blank lines are dropped.
				string result = Helper.WebRequest(roleURL + name + "&DT=" + DateTime.Now.Ticks.ToString() + "&ROLEPROVIDER=" + roleProvider);
				return result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
				
			}
			else if (name == "VaryByParameters")
			{
				// The first ParameterCollectionNode among the current node's siblings supplies the
				// choices.
				foreach (ConfigurationNode node in currentNode.Parent.Nodes) 
				{
					if (node is ParameterCollectionNode) 
					{
						return GetSubNodeNames(node);
					}
				}
				// The placeholder appears as an ordinary tickable entry, so ticking it stores that
				// text.
				return new string[] {"NO PARAMETERS DEFINED!"};
			}
			else if (name == "Generators")
			{
				foreach (ConfigurationNode node in currentNode.Parent.Nodes) 
				{
					if (node is GeneratorCollectionNode) 
					{
						return GetSubNodeNamesForGenerators(node);
					}
				}
				return new string[] {"NO GENERATORS DEFINED!"};
			}
			
			return new string[] {};
		}

		/// <summary>
		/// Names come back in child order, and a missing or empty node gives a zero-length array.
		/// </summary>
		private string[] GetSubNodeNames(ConfigurationNode node)
		{
			ArrayList array = new ArrayList();
			if (node != null && node.Nodes.Count > 0)
			{
				foreach (ConfigurationNode subnode in node.Nodes) 
				{
					array.Add(subnode.Name);
				}
			}
			return (string[])array.ToArray(typeof(string));
		}
		private string[] GetSubNodeNamesForGenerators(ConfigurationNode node)
		{
			ArrayList array = new ArrayList();
			if (node != null && node.Nodes.Count > 0)
			{
				foreach (ConfigurationNode subnode in node.Nodes) 
				{
					// Each child must be a GeneratorNode, and its data's Extension is listed
					// rather than its Name.
					array.Add((subnode as GeneratorNode).GeneratorData.Extension);
				}
			}
			return (string[])array.ToArray(typeof(string));
		}
		#endregion

		#region Fields

		/// <summary>
		/// This is overwritten on every EditValue call.
		/// </summary>
		private ConfigurationNode currentNode;
		private object value;

		#endregion
	}
}
