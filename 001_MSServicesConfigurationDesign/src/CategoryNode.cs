/*
 * Defines a grouping node in the configuration designer tree whose children are kept sorted. Its
 * rename and remove hooks only forward to the base class.
 */
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

using MS.Services.Configuration;
using MS.Services.Configuration.Design.Properties;

namespace MS.Services.Configuration.Design
{
	[SelectedImage( typeof( CategoryNode ) )]
	[Image( typeof( CategoryNode ) )]
	internal class CategoryNode : ConfigurationNode
	{
		public CategoryNode() : base( Resources.DefaultCategoryName )
		{
		}

		public CategoryNode( string name ) : base( name )
		{
		}

		/// <summary>
		/// The event overrides below add no behaviour of their own. Removal and renaming act
		/// exactly as in ConfigurationNode.
		/// </summary>
		protected override void OnRemoving( ConfigurationNodeChangedEventArgs e )
		{
			base.OnRemoving( e );
		}

		protected override void OnRemoved( ConfigurationNodeChangedEventArgs e )
		{
			base.OnRemoved( e );
		}

		protected override void OnRenaming( ConfigurationNodeChangedEventArgs e )
		{
			base.OnRenaming( e );
		}

		protected override void OnRenamed( ConfigurationNodeChangedEventArgs e )
		{
			base.OnRenamed( e );
		}

		/// <summary>
		/// Returning true asks the designer to keep this category's children in sorted order rather
		/// than in insertion order.
		/// </summary>
		public override bool SortChildren
		{
			get { return true; }
		}

	}
}
