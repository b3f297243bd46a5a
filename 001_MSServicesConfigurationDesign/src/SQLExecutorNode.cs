/*
 * Lets the configuration tool edit an executor that runs an SQL statement against a named
 * connection string. The node keeps the statement and connection string name taken from
 * SQLExecutorData, and links to a connection string node chosen in the property grid. It keeps the
 * name in step with that link, so ExecutorData can write out the name rather than the node.
 */
using System;

using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Microsoft.Practices. EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices. EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using MS.Services.Configuration.Executors;

namespace MS.Services.Configuration.Design
{
    [SelectedImageAttribute(typeof(SQLExecutorNode))]
    [ImageAttribute(typeof(SQLExecutorNode))]
    internal class SQLExecutorNode : ExecutorNode
	{
        private string sqlStatement;
        private ConnectionStringSettingsNode connectionStringNode; 
        private string connectionStringName;


        public SQLExecutorNode() : this(new SQLExecutorData(Resources.DefaultSQLExecutorName))
        {
        }

        public SQLExecutorNode(SQLExecutorData data) : base(data)
        {
            // Only the name is loaded here. The linked node stays null until the
            // ConnectionStringSettings setter is called.
            connectionStringName = data.ConnectionStringName;
            sqlStatement = data.SqlStatement;

        }

        [Required]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [SRCategory("CategoryGeneral", typeof(Resources))]
        [SRDescription("SQLExecutorSQLStatementDescription", typeof(Resources))]
        public string SQLStatement
        {
            get { return sqlStatement; }
            set {sqlStatement = value;}
        }

        [Editor(typeof(ReferenceEditor), typeof(UITypeEditor))]
        [SRCategory("CategoryGeneral", typeof(Resources))] 
        [SRDescription("DatabaseExecutorDatabaseNameDescription", typeof(Resources))]
        [Required] 
        [ReferenceType(typeof(ConnectionStringSettingsNode))]
        public ConnectionStringSettingsNode ConnectionStringSettings
        {
            get { return connectionStringNode; }

            // CreateReference takes the old and new nodes plus two handlers: the first clears the
            // stored link, and the second copies the referenced node's current name into
            // connectionStringName.
            set
            { connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode> ( connectionStringNode, value,
                                                                                                       (sender, e) => { 
                                                                                                                            connectionStringNode = null;},
                                                                                                       (sender, e) => { 
                                                                                                                            connectionStringName = e.Node.Name;}); 

                // Assigning null clears the link and sets the stored name to String.Empty.
                connectionStringName = (value == null) ? String.Empty : value.Name;            
            }
        }

        [Browsable(false)]
        public string ConnectionStringName
        {
            get { return connectionStringName; }
        }

        public override ExecutorData ExecutorData
        {
            // The statement and the connection string name are the only settings carried into the
            // new data object.
            get { return new SQLExecutorData(Name){SqlStatement = this.SQLStatement, ConnectionStringName = this.ConnectionStringName};}
        }

	}
}
