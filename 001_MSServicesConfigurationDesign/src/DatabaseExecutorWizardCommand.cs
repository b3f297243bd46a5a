/*
 * Runs a wizard that turns selected SQL Server stored procedures into design-time nodes.
 * ExecuteCore collects the SQL Server connection strings and shows a dialog where the user picks
 * one connection and a set of procedures. Under a service provider or category node, it adds one
 * atom with a database executor per procedure; under a shields node, it adds one database shield
 * per procedure. Each new node gets its connection link set and a RefreshParametersCommand run on
 * it, all inside a single UI update batch.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration.Executors;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Command for creating an executor from a database Stored Procedure
	/// </summary>
	internal class DatabaseExecutorWizardCommand : ConfigurationNodeCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DatabaseExecutorWizardCommand"/> class.
		/// </summary>
		/// <param name="serviceProvider"></param>
		public DatabaseExecutorWizardCommand( IServiceProvider serviceProvider ) : this( serviceProvider, true )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DatabaseExecutorWizardCommand"/> class.
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <param name="clearErrorLog"></param>
		public DatabaseExecutorWizardCommand( IServiceProvider serviceProvider, bool clearErrorLog) : base( serviceProvider, clearErrorLog )
		{
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="node"></param>
		[ReflectionPermission( SecurityAction.Demand, Flags = ReflectionPermissionFlag.MemberAccess )]
		protected override void ExecuteCore( ConfigurationNode node )
		{
			// A missing connection strings section and a section with no SQL Server entries raise
			// the same error, so the dialog only opens when at least one usable connection exists.
			ConfigurationNode connectionStringsNode = node.Hierarchy.FindNodeByType( typeof( ConnectionStringsSectionNode ) );
			if ( connectionStringsNode == null )
			{
				throw new ApplicationException( Properties.Resources.NoSQLServerInstance );
			}

			ArrayList sqlConnectionList = new ArrayList();
			// Every child is cast to ConnectionStringSettingsNode, so a child of any other type
			// would throw InvalidCastException.
			foreach ( ConnectionStringSettingsNode settingsNode in connectionStringsNode.Nodes )
			{
				if ( Helper.IsSqlServer( settingsNode ) )
				{
					sqlConnectionList.Add( settingsNode );
				}
			}

			if ( sqlConnectionList.Count == 0 )
			{
				throw new ApplicationException( Properties.Resources.NoSQLServerInstance );
			}

			StoredProcedureSelectDialog dialog = new StoredProcedureSelectDialog( node, sqlConnectionList );

			DialogResult result = dialog.ShowDialog();
			if ( result == DialogResult.OK )
			{
				try
				{
					UIService.BeginUpdate();
					UIService.SetUIDirty( node.Hierarchy );
					// Any other node type gets nothing added, though the hierarchy has already
					// been marked dirty.
					if ((node is ServiceProviderNode) || (node is CategoryNode))
						ProcessServiceProviderResult( node, dialog.ConnectionStringSettingsNode, dialog.StoredProcedures );
					else if ( node is ShieldsNode )
						ProcessShieldsResult( node, dialog.ConnectionStringSettingsNode, dialog.StoredProcedures );
				}
				finally
				{
					UIService.EndUpdate();
				}
			}
			// Runs for both OK and cancel, after the update batch has ended.
			dialog.Dispose();
		}

		private void ProcessServiceProviderResult( ConfigurationNode node, ConnectionStringSettingsNode instanceNode, ArrayList storedProcedures )
		{
			foreach ( string procedureName in storedProcedures )
			{
				// Spaces become underscores in the atom name only. For example, "Get Orders" gives
				// the atom name Get_Orders, while the executor keeps StoredProcedureName "Get
				// Orders".
				AtomData atomData = new AtomData( procedureName.Replace( " ", "_" ) );
				Helper.AddDefaultGenerators( atomData );
				AtomNode atomNode = new AtomNode( atomData );
				Helper.AddGeneratorsNode( atomNode, atomData );
				node.AddNode( atomNode );

				DatabaseExecutorNode databaseExecutorNode = new DatabaseExecutorNode( 
					new MS.Services.Configuration.Executors.DatabaseExecutorData( Properties.Resources.DefaultDatabaseExecutorName )
					{
						ConnectionStringName = instanceNode.Name, StoredProcedureName = procedureName
					} 
				);
				// The executor is attached under the atom and linked to the chosen connection
				// before the refresh runs against the atom.
				atomNode.AddNode( databaseExecutorNode );
				databaseExecutorNode.ConnectionStringSettings = instanceNode;
				using( RefreshParametersCommand refreshCommand = new RefreshParametersCommand( this.ServiceProvider ) )
				{
					refreshCommand.Execute( atomNode );
				}
			}
		}

		private void ProcessShieldsResult( ConfigurationNode node, ConnectionStringSettingsNode instanceNode, ArrayList storedProcedures )
		{
			foreach ( string procedureName in storedProcedures )
			{
				// The shield name gets a prefix, so "Get Orders" becomes "Shield: Get_Orders",
				// while StoredProcedureName keeps the original spaces.
				DatabaseShieldNode databaseShieldNode = new DatabaseShieldNode( 
					new DatabaseShieldData( "Shield: " + procedureName.Replace( " ", "_" ) )
					{
						ConnectionStringName = instanceNode.Name, StoredProcedureName = procedureName
					} 
				);
				// Here the link is set before the node joins the hierarchy, and the refresh runs
				// on the shield itself rather than on a parent node.
				databaseShieldNode.ConnectionStringSettings = instanceNode;
				node.AddNode( databaseShieldNode );
				using( RefreshParametersCommand refreshCommand = new RefreshParametersCommand( this.ServiceProvider ) )
				{
					refreshCommand.Execute( databaseShieldNode );
				}
			}
		}
	}
}
