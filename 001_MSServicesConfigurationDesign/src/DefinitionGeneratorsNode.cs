/*
 * A fixed-name tree node that holds definition generators. Its name comes from a resource, and the
 * Name override is marked ReadOnly so the property grid shows it without allowing edits. The
 * getter and setter just pass through to the base node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// This class represents the Definition Generator Collection in the Configuration Console UI.
	/// </summary>
	[Image(typeof(DefinitionGeneratorsNode))]
	[SelectedImage(typeof(DefinitionGeneratorsNode))]
	
	public class DefinitionGeneratorsNode : ConfigurationNode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DefinitionGeneratorsNode"/> class.
		/// </summary>
		public DefinitionGeneratorsNode()
			: base(Resources.DefinitionGeneratorsNodeName)
		{
		}

		/// <summary>
		/// The collection type for this node.
		/// </summary>
		[ReadOnly(true)]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
	}
}
