/*
 * Lets a ServiceProviderNode choose a credential provider assembly from a dropdown. GetDlls scans
 * the .dll files in the application base directory and loads each one as an assembly. It keeps the
 * full names of those that contain a type with an interface named IMSCredentialInfoProvider,
 * listing them after Resources.None. The choice is returned from a CredentialInfoSelectEditorUI,
 * and Resources.None becomes an empty string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Defines an editor that can use a dropdown for selecting the values.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	
	public class CredentialInfoSelectEditor : UITypeEditor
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
					// context.Instance must be a ServiceProviderNode, or the cast throws.
					currentNode = (ServiceProviderNode)context.Instance;
					currentValue = currentNode.CredentialInfoProvider;
					string val = value == null ? string.Empty : value.ToString();
					// There is no emptiness check, because the None entry is always present.
					string[] items = GetDlls();
					CredentialInfoSelectEditorUI ctl = new CredentialInfoSelectEditorUI(items, val, service);

					
					service.DropDownControl(ctl);
					// The None sentinel maps to an empty string so the provider can be cleared.
					if (ctl.Result == Resources.None)
					{
						return "";
					}
					return ctl.Result;
				}
			}

			return value;
		}

		private string[] GetDlls () 
		{
			ArrayList array = new ArrayList();
			array.Add(Resources.None);
			array.AddRange(LoadFrom(System.AppDomain.CurrentDomain.BaseDirectory));
			return (string[])array.ToArray(typeof(string));
		}

		internal ArrayList LoadFrom (string path)
		{
			// Only the top directory is searched, with no subfolders.
			string[] files = Directory.GetFiles(path, "*.dll");
			ArrayList list = new ArrayList();
			foreach (string file in files) 
			{
				Assembly assembly = null;
				try 
				{
					// Files that are not managed assemblies throw BadImageFormatException, and those
					// whose types or references can't be loaded ReflectionTypeLoadException or
					// FileLoadException; all of them are skipped.
					AssemblyName assemblyName = AssemblyName.GetAssemblyName(file);
					// Loaded assemblies stay in the current AppDomain, which cannot unload them.
					assembly = System.Reflection.Assembly.Load(assemblyName);
					foreach(Type type in assembly.GetTypes()) 
					{
						if (type.GetInterface("IMSCredentialInfoProvider") != null)
						{
							// An assembly is added once, at its first provider type.
							list.Add(assembly.FullName);
							break;
						}
					}
				}
				catch (BadImageFormatException )  
				{
				}
				catch (ReflectionTypeLoadException)
				{
				}
				catch (FileLoadException)
				{
				}
			}
			return list;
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

		#region Fields

		private ServiceProviderNode currentNode;
		private object value;
		private string currentValue = "";
		#endregion
	}
}
