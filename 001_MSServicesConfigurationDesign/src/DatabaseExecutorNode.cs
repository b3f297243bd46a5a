/*
 * Models a designer node for an executor that calls a stored procedure through a named connection
 * string. The procedure name is a plain string. The connection is a live link to a
 * ConnectionStringSettingsNode whose name is mirrored in a string field, so renames and removals
 * elsewhere in the tree stay in step. ExecutorData turns the current state back into a
 * DatabaseExecutorData for saving.
 */
using System.ComponentModel;
using System.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

using MS.Services.Configuration;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Configuration.Executors;


namespace MS.Services.Configuration.Design
{
	[Image( typeof( DatabaseExecutorNode ) )]
	[SelectedImage( typeof( DatabaseExecutorNode ) )]
	internal class DatabaseExecutorNode : ExecutorNode, IDatabaseNode
    {
		string storedProcedureName;
		/// <summary>
		/// Linked node chosen in the property grid. It is null until the ConnectionStringSettings
		/// setter runs, even when a name was loaded from data.
		/// </summary>
		ConnectionStringSettingsNode connectionStringNode;
		/// <summary>
		/// The name that is actually saved. It is kept separate from the node so it still holds a
		/// value while no node is linked.
		/// </summary>
		string connectionStringName;

		public DatabaseExecutorNode() : this( new DatabaseExecutorData( Resources.DefaultDatabaseExecutorName ) ) {}
		public DatabaseExecutorNode( DatabaseExecutorData data ) : base( data )
		{
			// Only the connection string name is copied from the data. The node reference stays
			// null here.
			this.connectionStringName = data.ConnectionStringName;
			this.storedProcedureName = data.StoredProcedureName;
		}

		[Editor( typeof( DatabaseExecutorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[Required]
		[SRCategory( "CategoryGeneral", typeof( Resources ) )]
		[SRDescription( "DatabaseExecutorStoredProcedureNameDescription", typeof( Resources ) )]
		public string StoredProcedureName
		{
			get { return this.storedProcedureName; }
			set { this.storedProcedureName = value; }
		}

		[Editor( typeof( ReferenceEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
		[ReferenceType( typeof( ConnectionStringSettingsNode ) )]
		[Required]
		[SRDescription( "DatabaseExecutorDatabaseNameDescription", typeof( Resources ) )]
		[SRCategory( "CategoryGeneral", typeof( Resources ) )]
		public ConnectionStringSettingsNode ConnectionStringSettings
		{
			get { return connectionStringNode; }
			set
			{
				// CreateReference swaps the link from the old node to the new one and wires two
				// handlers. The first clears the reference when the target node is removed. The
				// second copies the new name when the target is renamed, so the saved name follows
				// the node.
				connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(connectionStringNode, value,
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						connectionStringNode = null;
					},
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						connectionStringName = e.Node.Name;
					} );
				// Clearing the link stores an empty string, not null, as the saved name.
				connectionStringName = ( value != null ) ? value.Name : string.Empty;
			}
		}

		[Browsable( false )]
		public string ConnectionStringName
		{
			get { return connectionStringName; }
		}

		/// <summary>
		/// Builds a new DatabaseExecutorData on every read from the current name, procedure and
		/// connection string name.
		/// </summary>
		public override ExecutorData ExecutorData 
		{ 
			get 
			{ 
				return new DatabaseExecutorData( Name ) 
											{
												StoredProcedureName = this.StoredProcedureName,
												ConnectionStringName = this.ConnectionStringName
											};
			}
		}
    }
}
