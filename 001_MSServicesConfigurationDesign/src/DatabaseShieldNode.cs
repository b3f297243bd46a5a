/*
 * Holds a stored-procedure shield's procedure name and connection string link for the
 * configuration console, loading them from DatabaseShieldData and building a new
 * DatabaseShieldData from them on each read of ShieldData. The connection string is kept both as a
 * node reference, which the property grid edits, and as a name, which is what the data carries;
 * events on the reference keep the name current when the linked node is renamed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Design-time node for a shield that runs a stored procedure through a linked connection
	/// string; it round-trips through DatabaseShieldData.
	/// </summary>
	[Image(typeof(DatabaseShieldNode))]
	[SelectedImage(typeof(DatabaseShieldNode))]
	internal class DatabaseShieldNode : ShieldNode, IDatabaseNode
	{
		private string storedProcedureName;
		private string connectionStringName;
		/// <summary>
		/// The constructor leaves this null; only the name is read from the data.
		/// </summary>
		private ConnectionStringSettingsNode connectionStringNode;

		public DatabaseShieldNode() : this(new DatabaseShieldData(Resources.DefaultDatabaseShieldName))
		{
		}

		public DatabaseShieldNode(DatabaseShieldData data) : base(data)
		{
			this.connectionStringName = data.ConnectionStringName;
			this.storedProcedureName = data.StoredProcedureName;
		}

		[Editor(typeof(DatabaseExecutorEditor), typeof(UITypeEditor))]
		[Required]
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("DatabaseExecutorStoredProcedureNameDescription", typeof(Resources))]
		public string StoredProcedureName
		{
			get { return this.storedProcedureName; }
			set { this.storedProcedureName = value; }
		}

		[Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
		[ReferenceType(typeof(ConnectionStringSettingsNode))]
		[Required]
		[SRCategory("CategoryGeneral", typeof(Resources))]
		[SRDescription("DatabaseExecutorDatabaseNameDescription", typeof(Resources))]
		public ConnectionStringSettingsNode ConnectionStringSettings
		{
			get { return connectionStringNode; }
			set
			{
				// The first handler runs when the linked node is removed and drops the reference;
				// the second runs when it is renamed and copies the new name, so the saved name
				// follows the node.
				connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(connectionStringNode, value,
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						connectionStringNode = null;
					},
					delegate(object sender, ConfigurationNodeChangedEventArgs e)
					{
						connectionStringName = e.Node.Name;
					});
				// Setting null stores an empty name rather than null.
				connectionStringName = value == null ? String.Empty : value.Name;
			}
		}

		[Browsable(false)]
		public string ConnectionStringName
		{
			get { return this.connectionStringName; }
		}

		/// <summary>
		/// Builds fresh data on each read; parameters are added by BriteZaSettingsBuilder.BuildShield.
		/// </summary>
		public override ShieldData ShieldData
		{
			get
			{
				// ConnectionStringName is the stored name, so the data still carries it while no
				// node is linked.
				return new DatabaseShieldData(Name)
				{
					StoredProcedureName = this.StoredProcedureName,
					ConnectionStringName = this.ConnectionStringName
				};
			}
		}
	}
}
