/*
 * Design-time node for a shield defined by an SQL statement and a connection string, editable in
 * the property grid. The connection string is held twice: as the referenced
 * ConnectionStringSettingsNode and as its name. The setter and the reference callbacks keep the
 * name in step with the node. The ShieldData getter writes only the name into new SQLShieldData.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design.Properties;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
    [ImageAttribute(typeof (SQLShieldNode))]
    [SelectedImage(typeof(SQLShieldNode))]
    internal class SQLShieldNode : ShieldNode
    {
        private string sqlStatement;
        private string connectionStringName;
        /// <summary>
        /// Starts null even when loaded from data. Only the name is copied from data, so this field
        /// is filled only when ConnectionStringSettings is assigned.
        /// </summary>
        private ConnectionStringSettingsNode connectionStringNode;

        /// <summary>
        /// A new shield created in the designer starts with the default name from resources and no
        /// statement or connection string.
        /// </summary>
        public SQLShieldNode(): this(new SQLShieldData(Resources.DefaultSQLShieldName))
        {
            
        }

        /// <summary>
        /// Name goes to the base node. Statement and connection string name are copied into fields,
        /// and later edits change only these fields, not data.
        /// </summary>
        public SQLShieldNode(SQLShieldData data): base(data)
        {
            this.connectionStringName = data.ConnectionStringName;
            this.sqlStatement = data.SQLStatement;
        }

        /// <summary>
        /// Marked Required, so an empty statement is reported by the designer's validation. The
        /// multiline editor allows statements over several lines.
        /// </summary>
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor)),
            SRCategory("CategoryGeneral", typeof(Resources)),
         Required,
         SRDescription("SQLExecutorSQLStatementDescription", typeof(Resources))]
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
                // CreateReference swaps the tracked node. The first delegate runs when the
                // referenced node is removed and clears the field. The second runs on rename and
                // copies the new name into connectionStringName.
                connectionStringNode = LinkNodeHelper.CreateReference<ConnectionStringSettingsNode>(connectionStringNode, value,
                                                                                    delegate
                                                                                    {
                                                                                        connectionStringNode = null;
                                                                                    },
                                                                                    delegate(object sender, ConfigurationNodeChangedEventArgs e)
                                                                                    {
                                                                                        connectionStringName = e.Node.Name;
                                                                                    });
                // Clearing the reference sets the name to an empty string rather than null.
                connectionStringName = value == null ? String.Empty : value.Name;
            }
        }

        /// <summary>
        /// Hidden from the property grid. The name is changed only through ConnectionStringSettings
        /// and the rename callback.
        /// </summary>
        [Browsable(false)]
        public string ConnectionStringName
        {
            get { return this.connectionStringName; }
        }

        /// <summary>
        /// Builds fresh data on each read from Name and the current property values; parameters are
        /// added afterwards by BriteZaSettingsBuilder.BuildShield.
        /// </summary>
        public override ShieldData ShieldData
        {
            get
            {
                SQLShieldData data = new SQLShieldData(Name);
                data.SQLStatement = SQLStatement;
                data.ConnectionStringName = ConnectionStringName;
                return data;
            }
        }
    }
}
