/*
 * Design-time node for a validator that checks a parameter with an SQL statement run against a
 * chosen connection string. As with SQLShieldNode, the connection string is kept both as the
 * referenced node and as its name. The setter and the reference callbacks keep that name current.
 * ValidatorData builds fresh SQLValidatorData from the name and statement, and
 * BriteZaSettingsBuilder.BuildParameter collects it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    [ImageAttribute(typeof (SQLValidatorNode))]
    public class SQLValidatorNode : ValidatorNode
    {
        private string sqlStatement;
        /// <summary>
        /// Null after construction from data. Only the name is loaded, and the node itself is set
        /// through ConnectionStringSettings.
        /// </summary>
        private ConnectionStringSettingsNode connectionStringNode;
        private string connectionStringName;

        /// <summary>
        /// Starts with the default validator name from resources and empty settings.
        /// </summary>
        public SQLValidatorNode(): this(new SQLValidatorData(Resources.DefaultSQLValidator))
        {
        }

        public SQLValidatorNode(SQLValidatorData data): base(data)
        {
            // Loaded values are copied once. Later edits change only these fields.
            connectionStringName = data.ConnectionStringName;
            sqlStatement = data.SQLStatement;
        }

        [SRCategory("CategoryGeneral", typeof(Resources)),
         Editor(typeof(MultilineStringEditor), typeof(UITypeEditor)),
         SRDescription("SQLValidatorSQLStatementDescription", typeof(Resources)),
         Required]
        public string SQLStatement
        {
            get { return sqlStatement; }
            set { sqlStatement = value; }
        }

        [SRCategory("CategoryGeneral", typeof(Resources)),
        Required,
        ReferenceType(typeof(ConnectionStringSettingsNode)),
        Editor(typeof(ReferenceEditor), typeof(UITypeEditor)),
        SRDescription("DatabaseExecutorDatabaseNameDescription", typeof(Resources))]
        public ConnectionStringSettingsNode ConnectionStringSettings
        {
            get { return connectionStringNode; }
            set
            {
                // When the referenced node is removed, only the node field is cleared. When it is
                // renamed, the stored name follows the new name.
                connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(connectionStringNode, value,
                                                                                    delegate
                                                                                    {
                                                                                        connectionStringNode = null;
                                                                                    },
                                                                                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                                                                                    {
                                                                                        connectionStringName = e.Node.Name;
                                                                                    });
                // A null assignment leaves the name as an empty string.
                connectionStringName = value == null ? String.Empty : value.Name;
            }
        }

        [Browsable(false)]
        public string ConnectionStringName
        {
            get { return this.connectionStringName; }
        }

        /// <summary>
        /// Each read returns a new object built from Name and the current fields, so changes to the
        /// returned object do not reach this node.
        /// </summary>
        public override ValidatorData ValidatorData
        {
            get
            {
                return new SQLValidatorData(Name)
                       {
                           ConnectionStringName = ConnectionStringName, 
                           SQLStatement = SQLStatement
                       };
            }
        }
    }
}
