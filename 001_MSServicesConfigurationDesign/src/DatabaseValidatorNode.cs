/*
 * Design-time node for a validator tied to a stored procedure and a named connection string. The
 * node keeps the procedure name and the connection string name as plain strings, and it holds a
 * live reference to the chosen connection string node. ValidatorData turns the current values back
 * into a new DatabaseValidatorData whenever it is read.
 */
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    [Image(typeof(DatabaseExecutorNode))]
    public class DatabaseValidatorNode :
        ValidatorNode, IDatabaseNode
    {
        string storedProcedureName;
        /// <summary>
        /// Set only through ConnectionStringSettings. The constructors leave it null and copy just
        /// the name, so a loaded node has a name but no node reference until the setter runs.
        /// </summary>
        ConnectionStringSettingsNode connectionStringNode;
        /// <summary>
        /// This is the value that gets saved; the setter and the rename handler keep it in step
        /// with connectionStringNode.
        /// </summary>
        string connectionStringName;

        public DatabaseValidatorNode() : this(new DatabaseValidatorData(Resources.DatabaseValidator)) { }

        public DatabaseValidatorNode(DatabaseValidatorData data)
            : base(data)
        {
            this.connectionStringName = data.ConnectionStringName;
            this.storedProcedureName = data.StoredProcedureName;
        }

        [SRDescription("DatabaseExecutorStoredProcedureNameDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Required]
        [Editor(typeof(DatabaseExecutorEditor), typeof(UITypeEditor))]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        public string StoredProcedureName
        {
            get { return storedProcedureName; }
            set
            {
                storedProcedureName = value;                
            }
        }
        
        [SRDescription("DatabaseExecutorDatabaseNameDescription", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
        [Required]
        [SRCategory("CategoryGeneral", typeof(MS.Services.Configuration.Design.Properties.Resources))]
        [ReferenceType(typeof(ConnectionStringSettingsNode))]
        public ConnectionStringSettingsNode ConnectionStringSettings
        {
            get { return connectionStringNode; }
            set
            {
                // CreateReference swaps the old reference for the new one and wires two handlers:
                // the first clears the stored node, and the second copies the referenced node's
                // new name into connectionStringName so saved data follows a rename.
                connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(
                                                        connectionStringNode, value,
                                                        delegate(object sender, ConfigurationNodeChangedEventArgs e)
                                                        {
                                                            connectionStringNode = null;
                                                        },
                                                        delegate(object sender, ConfigurationNodeChangedEventArgs e)
                                                        {
                                                            connectionStringName = e.Node.Name;
                                                        }
                                                     );
                // Setting null stores an empty name rather than null.
                connectionStringName = (value == null ? string.Empty : value.Name);
            }
        }

        [Browsable(false)]
        public string ConnectionStringName
        {
            get { return connectionStringName; }
        }

        public override ValidatorData ValidatorData
        {
            get
            {
                DatabaseValidatorData databaseValidatorData;
				// Built fresh on each read from the node's Name and the two saved strings; the
				// node reference itself is not stored in the data.
				databaseValidatorData = new DatabaseValidatorData(this.Name);
				databaseValidatorData.ConnectionStringName = ConnectionStringName;
				databaseValidatorData.StoredProcedureName = StoredProcedureName;
				return databaseValidatorData;
            }
        }
    }
}
