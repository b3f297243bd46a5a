/*
 * Moves an atom or a whole category of atoms into a category the user picks in
 * CategoryNodeSelectDialog. ExecuteCore fills the shared fields first: the settings node, both
 * builders, the service provider node, the source path and its length, the hierarchy and the
 * target path. GenerateNode reads those fields for each atom. It rebuilds the AtomData, rewrites
 * its category relative to the source path, removes the old node (and its category if the atom was
 * the last one) and creates a new node from the data. UI updates are bracketed, and node
 * references are refreshed in finally.
 */
using System;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.UI;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using MS.Services.Configuration;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// This class represents the Move To Category command in the Configuration Console UI.
	/// </summary>
	
	internal class MoveToCategoryNodeCommand : ConfigurationNodeCommand
	{
		private IServiceProvider serviceProvider;
		private BriteZaSettingsNode settingsNode;
		private BriteZaSettingsBuilder dataBuilder;
		private BriteZaSettingsNodeBuilder nodeBuilder;
		private ServiceProviderNode serviceProviderNode;
		private IConfigurationUIHierarchy hierarchy;
		private string categoryPathName;
		private string basePath;
		private int basePathLength;

		/// <summary>
		/// Initializes a new instance of the <see cref="MoveToCategoryNodeCommand"/> class.
		/// </summary>
		/// <param name="serviceProvider">service provider</param>
		public MoveToCategoryNodeCommand(IServiceProvider serviceProvider)
			: this(serviceProvider, true) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MoveToCategoryNodeCommand"/> class.
		/// </summary>
		/// <param name="serviceProvider">service provider.</param>
		/// <param name="clearErrorLog">true to clear error log; false otherwise.</param>
		public MoveToCategoryNodeCommand(IServiceProvider serviceProvider, bool clearErrorLog)
			:base(serviceProvider, clearErrorLog)
		{
			// This is kept so ExecuteCore can construct the two builders.
			this.serviceProvider = serviceProvider;
		}

		/// <summary>
		/// Executes the core.
		/// </summary>
		/// <param name="node">node.</param>
		[ReflectionPermission(SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess)]
		protected override void ExecuteCore(ConfigurationNode node)
		{
			
			CategoryNodeSelectDialog dialog = new CategoryNodeSelectDialog(node);
			if (dialog.ShowDialog() == DialogResult.OK) 
			{	
				// Picking the node itself or its current parent does nothing.
				if (node != dialog.Node && node.Parent != dialog.Node)
				{
					try
					{
						// BeginUpdate is matched by EndUpdate in the finally block.
						UIService.BeginUpdate();
						UIService.SetUIDirty(node.Hierarchy);
				
						// initialize variables
						settingsNode = Helper.GetServiceProviderNode(node).Parent as BriteZaSettingsNode;
						dataBuilder = new BriteZaSettingsBuilder(serviceProvider, settingsNode);
						nodeBuilder = new BriteZaSettingsNodeBuilder(serviceProvider, settingsNode.BriteZaSettings);
						serviceProviderNode = Helper.GetServiceProviderNode(node);
						// Save the lenght of the category path the node is being moved from (minus the node's name).
						basePath = Helper.GetCategoryPathName(node);
						// GenerateNode uses this length to cut off the part of each atom's
						// category that lies below the moved node.
						basePathLength = basePath.Length;
						hierarchy = node.Hierarchy;
					
						// get the new node's category path
						categoryPathName = Helper.GetCategoryPathName(dialog.Node);

						// A single atom keeps categoryPathName exactly as the target's path.
						if (node is AtomNode)
						{
							// Execute this for a single atom node that is being moved
							GenerateNode(node);
						}
						else
						{
							// Get the original node's category path
							string prevPath = Helper.GetCategoryPathName(node);
							// Get the new node's category path
							string newPath = "";
							// Get the path from before the node's name
							int index = prevPath.LastIndexOf('/');
							// Get the path to the node's parent, where it is being moved to
							if (index >= 0) 
							{
								// This takes the last path segment. For example, for "A/B" the
								// segment is "B", so a target of "X" becomes "X/B", while a
								// one-character target gets no extra separator.
								newPath = prevPath.Substring(index + 1);
							}
							// need to add this to the categoryPathName to avoid extra spaces if appending to root path
							categoryPathName = categoryPathName + (categoryPathName.Length == 1 ? "": "/") + newPath;

							// Iterate over each node to be moved (only atomNodes which by definition has no sub-categories)
							// and generate a new node in the new location
							foreach (ConfigurationNode atomNode in hierarchy.FindNodesByType(node, typeof(AtomNode)))
							{
								// Each atom beneath the moved category is regenerated at the new
								// location one at a time.
								GenerateNode(atomNode);
							}

							// Remove the original node and all children nodes.
							if (node != null)
							{
								try 
								{
									// The old category is removed after its atoms are rebuilt. A
									// failure is logged and shown in the error log rather than
									// thrown.
									node.Remove();
								}
								catch (Exception e) 
								{
									ErrorLogService.LogError(new Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation.ValidationError(node, node.Name, e.Message));
									UIService.DisplayErrorLog(ErrorLogService);
								}
							}
						}
					}
					finally
					{
						// This runs even after an exception, so references are refreshed, the
						// target is activated and EndUpdate is always called.
						BriteZaConfigurationDesignManager.UpdateNodeReferences(hierarchy);
						UIService.ActivateNode(dialog.Node);
						UIService.EndUpdate();
					}
				}
			}
		}

		private void GenerateNode(ConfigurationNode node)
		{
			// create a new AtomData object
			AtomNode atomNode = node as AtomNode;
			AtomData atom = atomNode.AtomData;
			string currentCategory = Helper.GetCategoryPathName(node);
			// BuildAtom fills atom from the node before its category is overwritten below.
			dataBuilder.BuildAtom(ref atom, atomNode);
			// For example, with basePath "A/B" (length 3) and categoryPathName "X/B", an atom in
			// "A/B" goes to "X/B" and one in "A/B/C" goes to "X/B/C".
			if (currentCategory.Length == basePathLength)
			{
				atom.Category = categoryPathName;
			}
			else 
			{
				atom.Category = categoryPathName + currentCategory.Substring(basePathLength);
			}

			// remove the node being copied only if it is the only node left in the category (remove the category also)
			if (node.Parent is CategoryNode && hierarchy.FindNodesByType(node.Parent, typeof(AtomNode)).Count < 2) 
			{
				node.Parent.Remove();
			}
			else if (node != null)
			{
				node.Remove();
			}
			// create a new AtomNode at the destination category
			// Parent jas to change for subsequent refresh to find the newly created node
			nodeBuilder.CreateAtomNode(serviceProviderNode, atom);

		}

	}
}
