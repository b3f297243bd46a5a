using System;
using System.Security.Permissions;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Command for creating a RSS Name Value 
	/// </summary>
	internal class RSSNameValueCommand : Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNodeCommand
	{
		/// <summary>
		/// Creates a new instace of <see cref="RSSNameValueCommand"/>.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="title"></param>
		public RSSNameValueCommand( IServiceProvider serviceProvider, string title ) : this( serviceProvider, true )
		{
			// This title is both the name and the value of any node created. Running the command
			// again selects the existing node instead of adding a duplicate.
			this.title = title;
		}

		private string title = "";

		/// <summary>
		/// Creates a new instace of <see cref="RSSNameValueCommand"/>.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="clearErrorLog"></param>
		public RSSNameValueCommand( IServiceProvider serviceProvider, bool clearErrorLog ) : base( serviceProvider, clearErrorLog )
		{
		}

		/// <summary>
		/// Execution method.
		/// </summary>
		/// <param name="node"></param>
		[ReflectionPermission( SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess )]
		protected override void ExecuteCore( Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode node )
		{
			try
			{
				UIService.BeginUpdate();
				UIService.SetUIDirty( node.Hierarchy );

				// If node is not an RSSGeneratorNode, rss is null and adding a new child throws.
				RSSGeneratorNode rss = node as RSSGeneratorNode;
				bool exists = false;
				foreach ( Microsoft.Practices.EnterpriseLibrary.Configuration.Design.ConfigurationNode cnode in node.Nodes )
				{
					if ( cnode.Name == title )
					{
						exists = true;
						UIService.ActivateNode( cnode );
						break;
					}
				}
				if ( !exists )
				{
					NameValueData mapping = new NameValueData( title, title );
					NameValueNode mappingNode = new NameValueNode( mapping );
					rss.AddNode( mappingNode );
					UIService.ActivateNode( mappingNode );
				}
			}
			finally
			{
				UIService.EndUpdate();
			}
		}
	}

}
