/*
 * Builds and navigates the configuration designer's node tree for a service provider, and reads
 * stored procedure metadata from SQL Server. Atom data objects are turned into AtomNode trees by
 * AddAtomNode, which calls the parameter, generator and shield-link builders in turn; each builder
 * adds a collection node only when its data list is non-empty. AddServiceDialog creates a service
 * provider node from the values in a dialog and then adds two default atoms through
 * AddDefaultAtomNodes. The database methods open a connection from a ConnectionStringSettingsNode
 * and map SQL Server type names to ParameterTypeType values and back. The category helpers turn
 * slash-separated paths such as "/A/B" into nested CategoryNode children, and rebuild such paths
 * from the tree.
 */
using System;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Configuration;
using MS.Services;
using MS.Services.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using MS.Services.Configuration.Executors;
using MS.Services.Configuration.Design.DefinitionGenerators;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;
using System.Net;
using MS.Services.Configuration.Shields;


namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Holds only static members and no mutable state, so any of its methods can be called
    /// independently without setup.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Lists the names of user-defined stored procedures: plain, extended and replication
        /// procedures are included, names starting with '#' and objects flagged as shipped by
        /// Microsoft are excluded, and the rows come back in name order. GetProcedureNames reads
        /// column 0 of each row.
        /// </summary>
        private static String SQLGetSPNames = "select o.name from dbo.sysobjects o where " +
            "(OBJECTPROPERTY(o.id, N'IsProcedure') = 1 or OBJECTPROPERTY(o.id, N'IsExtendedProc') = 1 or OBJECTPROPERTY(o.id, N'IsReplProc') = 1) " +
            "and o.name not like N'#%%'  and  OBJECTPROPERTY(o.id, N'IsMSShipped') = 0 order by o.name"; 

        /// <summary>
        /// Name of the SQL Server system procedure that returns one row per parameter of a named
        /// procedure. GetProcedureParameters runs it as a stored procedure command and reads its
        /// columns by position.
        /// </summary>
        private static String SQLGetSPParameters = "sp_procedure_params_rowset";
       
        #region Generators

        /// <summary>
        /// Adds a GeneratorCollectionNode under the atom and one child per GeneratorData, using
        /// CreateGeneratorNode to pick the node type. Any unknown generator type throws
        /// ArgumentException part way through, before the collection is attached to the atom.
        /// </summary>
        internal static void AddGeneratorsNode(
            AtomNode atomNode,
            AtomData data)
        {
            // With no generators, no empty collection node is added, so an atom's tree only shows
            // sections that have content.
            if (data.Generators.Count > 0)
            {
                GeneratorCollectionNode generatorsNode = new GeneratorCollectionNode();

                foreach (GeneratorData generatorData in data.Generators)
                    CreateGeneratorNode(
                        generatorsNode,
                        generatorData);

                atomNode.AddNode(generatorsNode);
            }
        }
        #endregion

        #region Shields
        /// <summary>
        /// Mirrors AddGeneratorsNode for shield links: adds one ShieldLinkCollectionNode, and only
        /// when the atom has at least one shield link.
        /// </summary>
        internal static void AddShieldLinksNode(
           AtomNode atomNode,
           AtomData data)
        {
            if (data.Shields.Count > 0)
            {
                ShieldLinkCollectionNode shieldLinksNode = new ShieldLinkCollectionNode();

                foreach (ShieldLinkData shieldLinkData in data.Shields)
                    CreateShieldLinkNode(
                        shieldLinksNode,
                        shieldLinkData);

                atomNode.AddNode(shieldLinksNode);
            }
        }

        /// <summary>
        /// Each shield link becomes a ShieldLinkNode whose children are one ShieldLinkParameterNode
        /// per parameter, in list order.
        /// </summary>
        private static void CreateShieldLinkNode(
            ShieldLinkCollectionNode node,
            ShieldLinkData data)
        {
            ShieldLinkNode shieldLinkNode = new ShieldLinkNode(data);
            // The link node is attached to the collection before its parameter children are added,
            // so it sits in the tree even when it has no parameters.
            node.AddNode(shieldLinkNode);
            if (data.Parameters.Count > 0)
            {
                ShieldLinkParameterNode shieldParamNode;
                foreach (ShieldLinkParameterData parameterData in data.Parameters)
                {
                    shieldParamNode = new ShieldLinkParameterNode(parameterData);
                    shieldLinkNode.AddNode(shieldParamNode);
                }
            }
        }
        #endregion
        #region Parameters

        /// <summary>
        /// Creates one ParameterNode per ParameterData, each with a child node for every validator,
        /// and attaches the collection to the atom only when there is at least one parameter.
        /// </summary>
        internal static void AddParametersNode(
            AtomNode atomNode,
            AtomData data)
        {
            if (data.Parameters.Count > 0)
            {
                ParameterCollectionNode parametersNode = new ParameterCollectionNode();

                foreach (ParameterData parameterData in data.Parameters)
                {
                    ParameterNode parameterNode = new ParameterNode(parameterData);

                    // AddValidatorNode throws on a validator type it does not recognise, and the
                    // remaining parameters are then not processed.
                    foreach (ValidatorData validatorData in parameterData.Validators)
                        AddValidatorNode(
                            parameterNode,
                            validatorData);

                    parametersNode.AddNode(parameterNode);
                }

                atomNode.AddNode(parametersNode);
            }
        }

        /// <summary>
        /// Maps a ValidatorData to its matching design node by testing the runtime type in a fixed
        /// order. The first type that matches wins, so the order of these tests decides the node
        /// type for any data object that passes more than one of them.
        /// </summary>
        private static void AddValidatorNode(
            ParameterNode parameterNode,
            ValidatorData validatorData)
        {
            if (validatorData is MinMaxValidatorData)
                parameterNode.AddNode(new MinMaxValidatorNode(validatorData as MinMaxValidatorData));
            else if (validatorData is RegExpValidatorData)
                parameterNode.AddNode(new RegExpValidatorNode(validatorData as RegExpValidatorData));
            else if (validatorData is ListValidatorData)
                parameterNode.AddNode(new ListValidatorNode(validatorData as ListValidatorData));
            else if (validatorData is DotNetScriptValidatorData)
                parameterNode.AddNode(new DotNetScriptValidatorNode(validatorData as DotNetScriptValidatorData));
            else if (validatorData is DatabaseValidatorData)
                parameterNode.AddNode(new DatabaseValidatorNode(validatorData as DatabaseValidatorData));
            else if (validatorData is SQLValidatorData)
                parameterNode.AddNode(new SQLValidatorNode(validatorData as SQLValidatorData));
            else if (validatorData is XMLValidatorData)
                parameterNode.AddNode(new XMLValidatorNode(validatorData as XMLValidatorData));
            else
                throw new System.ArgumentException(String.Format(Properties.Resources.UnknownValidator, validatorData.Name));
                
        }
        #endregion

        /// <summary>
        /// Chooses the design node for a GeneratorData by runtime type and adds it to the
        /// collection. RSS is the only generator type that gets children: one NameValueNode for
        /// each of its field mappings.
        /// </summary>
        private static void CreateGeneratorNode(
            GeneratorCollectionNode generatorsNode,
            GeneratorData generatorData)
        {
            if (generatorData is RSSGeneratorData)
            {
                RSSGeneratorData rssData = generatorData as RSSGeneratorData;

                RSSGeneratorNode rssNode = new RSSGeneratorNode(rssData);

                // For example, the seven mappings set by GetDefaultRSSGeneratorData give the RSS
                // node seven NameValueNode children, added in the same order.
                foreach (NameValueData fieldMapping in rssData.FieldMappings)
                    rssNode.AddNode(new NameValueNode(fieldMapping));

                generatorsNode.AddNode(rssNode);
            }
            else
            if (generatorData is JSONGeneratorData)
                generatorsNode.AddNode(new JSONGeneratorNode(generatorData as JSONGeneratorData));
            else
            if (generatorData is TextGeneratorData)
                generatorsNode.AddNode(
                    new TextGeneratorNode(
                        generatorData as TextGeneratorData));
            else
            if (generatorData is ExcelGeneratorData)
                generatorsNode.AddNode(
                    new ExcelGeneratorNode(
                        generatorData as ExcelGeneratorData));
            else
            if (generatorData is WebServiceGeneratorData)
                generatorsNode.AddNode(new WebServiceGeneratorNode(generatorData as WebServiceGeneratorData));
            else
            if (generatorData is RESTGeneratorData)
                generatorsNode.AddNode(new RESTGeneratorNode(generatorData as RESTGeneratorData));
            else
            if (generatorData is XMLRPCGeneratorData)
                generatorsNode.AddNode(new XMLRPCGeneratorNode(generatorData as XMLRPCGeneratorData));
            else
            if (generatorData is CustomGeneratorData)
                generatorsNode.AddNode(
                    new CustomGeneratorNode(
                    generatorData as CustomGeneratorData));
            else
            {
                // Reached for any GeneratorData whose type matches none of the eight tests above.
                // The resource format receives the generator's name.
                throw new System.ArgumentException(String.Format(Properties.Resources.UnknownGenerator, generatorData.Name));
            }

        }

        #region Database

        /// <summary>
        /// Returns true only when the node's database provider name contains
        /// "System.Data.SqlClient". A null node, a provider name without that text, or any
        /// exception while reading the name all give false.
        /// </summary>
        public static bool IsSqlServer(ConnectionStringSettingsNode node)
        {
            if (node == null)
                return false;

            try
            {
                // Uses the node through IDatabaseProviderName, so the provider name comes from
                // that interface's property.
                IDatabaseProviderName provider = node;

                // This is a case-sensitive substring test: a provider name such as
                // "System.Data.SqlClient" or any longer name that contains it passes.
                if (provider.DatabaseProviderName.IndexOf("System.Data.SqlClient") < 0)
                    return false;

            }
            catch
            {
                // Every exception is swallowed here, for example one raised when
                // DatabaseProviderName is null, so callers only ever see false and never an error.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the node's connection string unchanged. Both database methods go through it, so
        /// any change made here applies to both.
        /// </summary>
        private static string CreateConnectionString(
           ConnectionStringSettingsNode node)
        {
            return node.ConnectionString;
        }

        /// <summary>
        /// Returns the names of user stored procedures in the database, as selected by
        /// SQLGetSPNames, in name order. Connection and query errors are not caught and reach the
        /// caller.
        /// </summary>
        public static string[] GetProcedureNames(
            ConnectionStringSettingsNode instanceNode)
        {
            string connection = CreateConnectionString(instanceNode);
            ArrayList names = new ArrayList();

            using (SqlConnection conn =
                            new SqlConnection(connection))
            {
                // The query is plain text with no parameters, so its results depend only on the
                // database the connection opens.
                SqlCommand getSPNames = new SqlCommand(SQLGetSPNames, conn);
                getSPNames.CommandType = CommandType.Text;

                conn.Open();
                // CloseConnection makes disposing the reader also close the connection. The outer
                // using statement then disposes the connection as well.
                using (IDataReader reader = getSPNames.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                        names.Add(reader.GetString(0));

                }
            }
        
            // ArrayList.ToArray with typeof(string) produces a typed string[]. An empty result
            // gives an empty array, never null.
            return (string[])names.ToArray(typeof(string));
        }

        /// <summary>
        /// Runs sp_procedure_params_rowset for one procedure and turns each returned row into a
        /// ParameterData, covering type, size, precision, direction and nullability, in the order
        /// the rows are read. Columns are read by position, and a NULL in a column becomes "", 0,
        /// false or (byte)0.
        /// </summary>
        public static ParameterData[] GetProcedureParameters(
            ConnectionStringSettingsNode instanceNode,
            string storedProcedureName)
        {
            ArrayList parameters = new ArrayList();
            string procedureCatalog;
            string procedureSchema;
            string procedureName;
            string spParameterName;
            string parameterName="";
            int ordinal;
            SqlType type;
            int size;
            int direction;
            byte hasDefault;
            string defaultValue;
            int dataType;
            int octetLength;
            int precision;
            int scale;
            bool isNullable;
            string description;
            string typeName;
            string localTypeName;
            ParameterData paramData;

            // The same connection string source as GetProcedureNames, so both methods read from
            // the same database.
            string connection = CreateConnectionString(instanceNode);

            using (SqlConnection conn =
                            new SqlConnection(connection))
            {
                SqlCommand getSPParameters = new SqlCommand(SQLGetSPParameters, conn);

                // The procedure name is passed as a varchar input parameter named @procedure_name,
                // not put into the command text.
                SqlParameter procedureNameParameter = new SqlParameter("@procedure_name", System.Data.SqlDbType.VarChar);
                procedureNameParameter.Direction = System.Data.ParameterDirection.Input;
                procedureNameParameter.Value = storedProcedureName;

                getSPParameters.Parameters.Add(procedureNameParameter);
                // CommandType.StoredProcedure is required here because the command text holds only
                // the system procedure's name.
                getSPParameters.CommandType = CommandType.StoredProcedure;

                conn.Open();

                // As in GetProcedureNames, closing the reader also closes the connection.
                using (IDataReader reader = getSPParameters.ExecuteReader(CommandBehavior.CloseConnection))
                {
                    while (reader.Read())
                    {
                        procedureCatalog = reader.IsDBNull(0) ? "" : reader.GetString(0);

                        procedureSchema = reader.IsDBNull(1) ? "" : reader.GetString(1);

                        procedureName = reader.IsDBNull(2) ? "" : reader.GetString(2);

                        spParameterName = reader.IsDBNull(3) ? "" : reader.GetString(3);

                        // Drops the first character of the SQL parameter name. For example "@id"
                        // becomes "id", while names of 0 or 1 characters are kept as they are.
                        // ParameterName keeps the full "@id".
                        parameterName = (spParameterName.Length < 2 ? spParameterName : spParameterName.Substring(1));

                        ordinal = reader.IsDBNull(4) ? 0 : reader.GetInt16(4);

                        direction = reader.IsDBNull(5) ? 0 : reader.GetInt16(5);

                        hasDefault = reader.IsDBNull(6) ? (byte)0 : reader.GetByte(6);

                        defaultValue = reader.IsDBNull(7) ? "" : reader.GetString(7);

                        // A NULL in the nullability column is read as not nullable.
                        isNullable = !reader.IsDBNull(8) && reader.GetBoolean(8);
                     
                        dataType = reader.IsDBNull(9) ? 0 : reader.GetInt16(9);
                         
                        size = reader.IsDBNull(10) ? 0 : reader.GetInt32(10);

                        octetLength = reader.IsDBNull(11) ? 0 : reader.GetInt32(11);

                        precision = reader.IsDBNull(12) ? 0 : reader.GetInt16(12);

                        scale = reader.IsDBNull(13) ? 0 : reader.GetInt16(13);

                        description = reader.IsDBNull(14) ? "" : reader.GetString(14);

                        typeName = reader.IsDBNull(15) ? "" : reader.GetString(15);

                        localTypeName = reader.IsDBNull(16) ? "" : reader.GetString(16);

                        // The type name column must match a SqlType member exactly, because
                        // Enum.Parse is case-sensitive here. Any other name throws
                        // ArgumentException and aborts the whole read.
                        type = (SqlType)Enum.Parse(typeof(SqlType), typeName);

                        paramData = new ParameterData(parameterName);
                        paramData.ParameterName = spParameterName;
                        paramData.Type = GetParameterTypeFromSqlType(type);
                        paramData.Size = size;
                        // A reported size of 0 falls back to the type's fixed size. For example an
                        // int parameter becomes 4, while varchar still resolves to 0.
                        if (paramData.Size == 0)
                            paramData.Size = GetSqlTypeSize(type);
                        paramData.Precision = precision;

                        // Direction codes 1 to 4 map to Input, Output, InputOutput and Return. Any
                        // other value, including 0 from a NULL column, is treated as Input.
                        switch(direction)
                        {
                        case 1: 
                                paramData.Direction = MS.Services.ParameterDirection.Input; break;
                        case 2: 
                                paramData.Direction = MS.Services.ParameterDirection.Output; break;
                        case 3: 
                                paramData.Direction = MS.Services.ParameterDirection.InputOutput; break;
                        case 4:
                                paramData.Direction = MS.Services.ParameterDirection.Return; break;
                        default:
                                paramData.Direction = MS.Services.ParameterDirection.Input; break;
                        }

                        // Only Input parameters keep the nullability read from the database.
                        // Output, InputOutput and Return parameters are always marked nullable.
                        paramData.IsNullable = (paramData.Direction != MS.Services.ParameterDirection.Input ? true : isNullable);
                        parameters.Add(paramData);

                    }

                }
            }
            // The result is an empty array when the procedure is not found or has no parameters.
            return (ParameterData[])parameters.ToArray(typeof(ParameterData));
        }

        /// <summary>
        /// Returns the fixed storage size for fixed-size types and 0 for types whose size depends
        /// on the declared length, such as char, varchar, binary and text. Any SqlType member not
        /// listed here throws ArgumentException.
        /// </summary>
        public static int GetSqlTypeSize(SqlType type)
        {
            switch (type)
            {
                case SqlType.bigint: return 8; 
                case SqlType.binary: return 0; 
                case SqlType.image: return 0;
                case SqlType.bit: return 1;
                case SqlType.@char: return 0; 
                case SqlType.datetime: return 8;
                case SqlType.@decimal: return 17; 
                case SqlType.@float: return 8;
                case SqlType.@int: return 4;
                case SqlType.money: return 8; 
                case SqlType.nchar: return 0;
                case SqlType.ntext: return 0; 
                case SqlType.nvarchar: return 0; 
                case SqlType.numeric: return 17; 
                case SqlType.real: return 4;
                case SqlType.smalldatetime: return 4; 
                case SqlType.smallint: return 2; 
                case SqlType.smallmoney: return 4;
                case SqlType.sql_variant: return 0; 
                case SqlType.sysname: return 256; 
                case SqlType.text: return 0;
                case SqlType.timestamp: return 8; 
                case SqlType.tinyint: return 1; 
                case SqlType.uniqueidentifier: return 16; 
                case SqlType.varbinary: return 0;
                case SqlType.varchar: return 0;
                default: throw new System.ArgumentException("Unknown Sql Type");
            }
        }

        /// <summary>
        /// Maps every SqlType listed here to the ParameterTypeType used in configuration. Several
        /// SQL types share one target: money, smallmoney, numeric and decimal all map to Decimal,
        /// and the text types, sysname, sql_variant and uniqueidentifier all map to String.
        /// </summary>
        public static ParameterTypeType GetParameterTypeFromSqlType(
            SqlType type)
        {
            switch (type)
            {
                case SqlType.bigint: return ParameterTypeType.Int64;
                case SqlType.binary: return ParameterTypeType.Binary;
                case SqlType.image: return ParameterTypeType.Binary;
                case SqlType.bit: return ParameterTypeType.Boolean;
                case SqlType.@char: return ParameterTypeType.Char;
                case SqlType.datetime: return ParameterTypeType.DateTime;
                case SqlType.@decimal: return ParameterTypeType.Decimal;
                case SqlType.@float: return ParameterTypeType.Double;
                case SqlType.@int: return ParameterTypeType.Int32;
                case SqlType.money: return ParameterTypeType.Decimal;
                case SqlType.nchar: return ParameterTypeType.Char;
                case SqlType.ntext: return ParameterTypeType.String;
                case SqlType.nvarchar: return ParameterTypeType.String;
                case SqlType.numeric: return ParameterTypeType.Decimal;
                case SqlType.real: return ParameterTypeType.Float;
                case SqlType.smalldatetime: return ParameterTypeType.DateTime;
                case SqlType.smallint: return ParameterTypeType.Int16;
                case SqlType.smallmoney: return ParameterTypeType.Decimal;
                case SqlType.sql_variant: return ParameterTypeType.String;
                case SqlType.sysname: return ParameterTypeType.String;
                case SqlType.text: return ParameterTypeType.String;
                case SqlType.tinyint: return ParameterTypeType.Byte;
                case SqlType.uniqueidentifier: return ParameterTypeType.String;
                case SqlType.varbinary: return ParameterTypeType.Binary;
                case SqlType.varchar: return ParameterTypeType.String;
                case SqlType.timestamp: return ParameterTypeType.TimeStamp;
                default: throw new System.ArgumentException("Unknown Sql Type");
            }

        }

        /// <summary>
        /// Maps in the opposite direction from GetParameterTypeFromSqlType but does not invert it
        /// exactly: each configuration type picks a single SQL type. For example nvarchar maps to
        /// String, and String maps back to varchar; money maps to Decimal, and Decimal maps back to
        /// decimal.
        /// </summary>
        public static SqlType GetSqlTypeFromParameterType(
            ParameterTypeType type)
        {
            switch (type)
            {
                case ParameterTypeType.Binary: return SqlType.binary;
                case ParameterTypeType.Boolean: return SqlType.bit;
                case ParameterTypeType.Byte: return SqlType.tinyint;
                case ParameterTypeType.Char: return SqlType.@char;
                case ParameterTypeType.Float: return SqlType.real;
                case ParameterTypeType.DateTime: return SqlType.datetime;
                case ParameterTypeType.Decimal: return SqlType.@decimal;
                case ParameterTypeType.Double: return SqlType.@float;
                case ParameterTypeType.Int32: return SqlType.@int;
                case ParameterTypeType.Int64: return SqlType.bigint;
                case ParameterTypeType.Int16: return SqlType.smallint;
                case ParameterTypeType.String: return SqlType.varchar;
                case ParameterTypeType.TimeStamp: return SqlType.timestamp;
                default: throw new System.ArgumentException("Unknown Parameter Type");
            }

        }

        /// <summary>
        /// Accepts both the plain type and its by-ref form (a name ending in "&amp;", as used for
        /// ref and out method parameters), so System.Int32 and a ref Int32 both give Int32.
        /// </summary>
        public static ParameterTypeType GetParameterTypeFromDotNetType(System.Type type)
        {
            // Type.GetType with a trailing "&" returns the by-ref version of the named type, and
            // Equals then compares the exact Type.
            if (type.Equals(System.Type.GetType("System.Int64")) || type.Equals(System.Type.GetType("System.Int64&")))
                return ParameterTypeType.Int64;

            if (type.Equals(System.Type.GetType("System.Int32")) || type.Equals(System.Type.GetType("System.Int32&")))
                return ParameterTypeType.Int32;

            if (type.Equals(System.Type.GetType("System.Int16")) || type.Equals(System.Type.GetType("System.Int16&")))
                return ParameterTypeType.Int16;

            if (type.Equals(System.Type.GetType("System.Decimal")) || type.Equals(System.Type.GetType("System.Decimal&")))
                return ParameterTypeType.Decimal;

            if (type.Equals(System.Type.GetType("System.Boolean")) || type.Equals(System.Type.GetType("System.Boolean&")))
                return ParameterTypeType.Boolean;

            if (type.Equals(System.Type.GetType("System.DateTime")) || type.Equals(System.Type.GetType("System.DateTime&")))
                return ParameterTypeType.DateTime;

            if (type.Equals(System.Type.GetType("System.Char")) || type.Equals(System.Type.GetType("System.Char&")))
                return ParameterTypeType.Char;

            if (type.Equals(System.Type.GetType("System.Byte")) || type.Equals(System.Type.GetType("System.Byte&")))
                return ParameterTypeType.Byte;

            if (type.Equals(System.Type.GetType("System.String")) || type.Equals(System.Type.GetType("System.String&")))
                return ParameterTypeType.String;

            // Every other type throws, including common ones such as Double, Single, Guid and byte
            // arrays.
            throw new System.ArgumentException("Unsupported .Net Framework Type. Currently supported types are; Int64, Int32, Int16, Decimal, Boolean, DateTime, Char, Byte, String");
        }
        #endregion

        /// <summary>
        /// Adds two atoms to the service provider. The user atom gets non-nullable String
        /// parameters Name and Password as inputs of size 20 and Ticket as a return value of size
        /// 40. The exception atom gets no parameters. Both atoms receive a null executor and the
        /// default generators from NewAtom.
        /// </summary>
        public static void AddDefaultAtomNodes(ServiceProviderNode serviceProviderNode)
        {
            AtomData atomData;

            // The atom names and parameter names come from resource strings, so the visible names
            // follow the resource file and are not fixed here.
            atomData = NewAtom(Properties.Resources.UserAtomName);
            atomData.Parameters.Add(
                NewParameter(Properties.Resources.Name, 20, MS.Services.ParameterDirection.Input));

            atomData.Parameters.Add(
                NewParameter(Properties.Resources.Password, 20, MS.Services.ParameterDirection.Input));

            atomData.Parameters.Add(
                NewParameter(Properties.Resources.Ticket, 40, MS.Services.ParameterDirection.Return));

            AddAtomNode(serviceProviderNode, atomData);

            // The exception atom has no parameters, so AddAtomNode adds no ParameterCollectionNode
            // for it.
            atomData = NewAtom(Properties.Resources.ExceptionAtomName);

            AddAtomNode(serviceProviderNode, atomData);

        }

        /// <summary>
        /// Builds the atom's tree in a fixed order: parameters, generators, shield links, and then
        /// a NullExecutorNode. The executor node is added directly, whatever atomData.Executors
        /// contains.
        /// </summary>
        private static void AddAtomNode(
            ServiceProviderNode serviceProviderNode,
            AtomData atomData)
        {
            AtomNode atomNode = new AtomNode(atomData);

            AddParametersNode(atomNode, atomData);
            AddGeneratorsNode(atomNode,atomData);
            AddShieldLinksNode(atomNode, atomData);

            atomNode.AddNode(new NullExecutorNode());

            serviceProviderNode.AddNode(atomNode);
        }

        /// <summary>
        /// Every new atom starts with one NullExecutorData and the six default generators, so its
        /// generator collection node is always present.
        /// </summary>
        private static AtomData NewAtom(string name)
        {
            AtomData atomData = new AtomData(name);
            
            atomData.Executors.Add(new NullExecutorData(Properties.Resources.DefaultNullExecutorName));

            AddDefaultGenerators(atomData);

            return atomData;
        }

        /// <summary>
        /// Appends six generators (text, JSON, Excel, web service, REST and XML-RPC) to any
        /// existing ones. It does not check for duplicates, so calling it twice on the same
        /// AtomData adds each generator twice.
        /// </summary>
        public static void AddDefaultGenerators(AtomData data)
        {
            data.Generators.Add(new TextGeneratorData(Properties.Resources.TextGenerator));
            data.Generators.Add(new JSONGeneratorData(Properties.Resources.JSONGenerator));
            data.Generators.Add(new ExcelGeneratorData(Properties.Resources.ExcelGenerator));
            data.Generators.Add(new WebServiceGeneratorData(Properties.Resources.WebServiceGenerator));
            data.Generators.Add(new RESTGeneratorData(Properties.Resources.RESTGenerator));
            data.Generators.Add(new XMLRPCGeneratorData(Properties.Resources.XMLRPCGenerator));
        }

        private static RSSGeneratorData GetDefaultRSSGeneratorData()
        {
            RSSGeneratorData rssData = new RSSGeneratorData(Properties.Resources.RSSGenerator);

            rssData.ImageLink = "http://www.domain.com/mainPage";
            rssData.ImageURL = "http://www.domain.com/images/feedImage.gif";
            rssData.ImageTitle = "This is the domain title.";
            rssData.FeedDescription = "The description of the site...";
            rssData.FeedLanguage = "en-US";
            rssData.FeedCreator = "Feed Creator";
            rssData.FeedCopyrights = "Feed Copyrights";
            rssData.FeedLinkAds = "http://www.domain.com/Application/DisplayPage.aspx?Id={0}";
            rssData.FeedLink = "http://www.domain.com/MainUrl.htm";
            rssData.FeedTitle = "The title for the feed.";

            rssData.FieldMappings.Add(new NameValueData("title", "title"));
            rssData.FieldMappings.Add(new NameValueData("link", "link"));
            rssData.FieldMappings.Add(new NameValueData("guid", "guid"));
            rssData.FieldMappings.Add(new NameValueData("description", "description"));
            rssData.FieldMappings.Add(new NameValueData("category", "category"));
            rssData.FieldMappings.Add(new NameValueData("author", "author"));
            rssData.FieldMappings.Add(new NameValueData("date", "date"));

            return rssData;
        }

        /// <summary>
        /// Creates a non-nullable String parameter whose display name and ParameterName are the
        /// same text. The caller chooses only the size and the direction.
        /// </summary>
        private static ParameterData NewParameter(
            string name,
            int size,
            MS.Services.ParameterDirection direction)
        {
            ParameterData parameterData = new ParameterData(name);

            parameterData.IsNullable = false;
            parameterData.Size = size;
            parameterData.ParameterName = name;
 
            parameterData.Direction = direction;
            parameterData.Type = ParameterTypeType.String;

            return parameterData;
        }

        /// <summary>
        /// Downloads the response body at the URL as a string through WebClient. Network and HTTP
        /// errors are raised as exceptions to the caller, and the client is disposed either way.
        /// </summary>
        public static string WebRequest(string url)
        {
            using (WebClient client = new WebClient())
            {
                return client.DownloadString(url);
            }
        }

        /// <summary>
        /// Activates the node first so that it becomes the TreeView's selected node, and then
        /// collapses that selection. ignoreChildren is passed on to TreeNode.Collapse.
        /// </summary>
        public static void CollapseNode(IUIService uiService, ConfigurationNode node, bool ignoreChildren)
        {
            // This call must come first, because the collapse below acts on SelectedNode and not
            // on the node passed in.
            uiService.ActivateNode(node);

            // find the node in the TreeView
            if (uiService.OwnerWindow is Form)
            {
                // This expects the owner form's third control to hold the TreeView as its first
                // child. With any other layout, treeView is null and the next line throws.
                TreeView treeView = (uiService.OwnerWindow as Form).Controls[2].Controls[0] as TreeView;
                treeView.SelectedNode.Collapse(ignoreChildren);
            }

        }

        /// <summary>
        /// Shows the service defaults dialog. On OK, it copies the dialog's values onto a new
        /// ServiceProviderNode and adds the ASDL, JSDL, HELP and WSDL definition generators. The
        /// default atoms are added whatever the dialog result, so a cancelled dialog still returns
        /// a node with no name or connection details, and url stays "".
        /// </summary>
        public static ServiceProviderNode AddServiceDialog(
            out string url)
        {
     

            ServiceProviderNode serviceProviderNode = new ServiceProviderNode();
            ServiceDefaultsDialog dialog = new ServiceDefaultsDialog();
            url = "";

            // Only OK fills in the node. Any other result skips straight to disposing the dialog.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                serviceProviderNode.Name = dialog.ServiceName;

                // The dialog's protocol text must name a ProtocolType member, or Enum.Parse throws
                // ArgumentException before the dialog is disposed.
                serviceProviderNode.Protocol = (ProtocolType)
                        Enum.Parse(typeof(ProtocolType), dialog.Protocol);

                serviceProviderNode.Computer = dialog.Computer;
                serviceProviderNode.Domain = dialog.Domain;
                serviceProviderNode.Port = dialog.Port;
                serviceProviderNode.VirtualPath = dialog.Path;
                // The target namespace is the URL with the service name appended. For example a
                // URL of "ns/" and a service name of "Orders" give "ns/Orders".
                serviceProviderNode.TargetNamespace = dialog.URL + dialog.ServiceName;
                serviceProviderNode.ServiceName = dialog.ServiceName;
              
                DefinitionGeneratorsNode definitionGeneratorsNode = new DefinitionGeneratorsNode();

                definitionGeneratorsNode.AddNode(
                    new ASDLDefinitionGeneratorNode());

                definitionGeneratorsNode.AddNode(
                    new JSDLDefinitionGeneratorNode());

                definitionGeneratorsNode.AddNode(
                    new HELPDefinitionGeneratorNode());

                definitionGeneratorsNode.AddNode(
                    new WSDLDefinitionGeneratorNode());

                serviceProviderNode.AddNode(definitionGeneratorsNode);

                url = dialog.URL;
            }
            // Dispose is called after the values have been read, because the dialog's properties
            // are used above.
            dialog.Dispose();

            // Runs on both the OK path and the cancel path, so the returned node always holds the
            // user atom and the exception atom.
            AddDefaultAtomNodes(serviceProviderNode);

            return serviceProviderNode;
        }

        /// <summary>
        /// Builds a slash-separated path from the category nodes above a node, and includes the
        /// node itself if it is a category. For example, category "B" under category "A" under a
        /// non-category gives "/A/B". A non-category node under "A" gives "/A", and a node with no
        /// category ancestors gives "/".
        /// </summary>
        public static string GetCategoryPathName(ConfigurationNode node)
        {
            StringBuilder sb = new StringBuilder();
            char sep = '/';
            // Each name is inserted at the front with its separator, so the walk up the tree
            // builds the path from leaf to root while keeping root-first order.
            if (node is CategoryNode)
            {
                sb.Insert(0, node.Name);
                sb.Insert(0, sep);
            }
            // The walk stops at the first ancestor that is not a CategoryNode, so categories above
            // a non-category node are not included.
            for (ConfigurationNode parent = node.Parent; parent is MS.Services.Configuration.Design.CategoryNode; parent = parent.Parent)
            {
                sb.Insert(0, parent.Name);
                sb.Insert(0, sep);
            }
            string result = sb.ToString();
            // An empty builder means no categories were found, and the root path "/" is returned
            // in its place.
            if (!String.IsNullOrEmpty(result))
                return result;
            return sep.ToString();
        }

        /// <summary>
        /// Walks up through Parent until it reaches a ServiceProviderNode, and returns the node
        /// itself if it already is one. The node must have such an ancestor, because a null Parent
        /// makes the next loop step throw.
        /// </summary>
        public static ServiceProviderNode GetServiceProviderNode(ConfigurationNode node)
        {

            ConfigurationNode current = node;

            while(!(current is ServiceProviderNode))
                current = current.Parent;

            return current as ServiceProviderNode;

        }

        /// <summary>
        /// Ensures that the category path below the service provider exists, reusing existing
        /// CategoryNodes and creating missing ones, and returns the deepest one. A null, empty or
        /// "/" path, or one not starting with "/", returns the service provider node unchanged.
        /// </summary>
        public static ConfigurationNode CreateCategoryNodes(ServiceProviderNode node, string categoryList)
        {
            // validate string
            if (String.IsNullOrEmpty(categoryList)) return node;
            if (categoryList == "/") return node;
            // For example "A/B" is rejected here and returns the service provider node, while
            // "/A/B" is processed.
            if (categoryList.Substring(0, 1) != "/") return node; // must start with category

            // Splitting "/A//B/" gives "", "A", "", "B" and "", and the empty parts are skipped
            // below, so repeated or trailing slashes do not create unnamed categories.
            string[] categories = categoryList.Split(new char[] { '/' });
            ConfigurationNode currentNode = node;

            foreach (string category in categories)
            {
                if (category.Length > 0)
                {
                    // Looks only among the direct children of the current node, so a category
                    // named "B" is reused under "A" but not from another branch of the tree.
                    ConfigurationNode foundNode = FindCategoryNodeByName(currentNode, category);
                    if (foundNode == null)
                    {
                        // create node
                        CategoryNode newNode = new CategoryNode(category);
                        currentNode.AddNode(newNode);
                        currentNode = newNode;
                    }
                    else
                    {
                        currentNode = foundNode;
                    }
                }
            }

            // For "/A/B" this is the B category under A, whether it was found or newly created.
            return currentNode;
        }


        /// <summary>
        /// Returns the first direct child that is a CategoryNode with exactly this name, or null
        /// when there is none. The comparison is case-sensitive, and deeper descendants are not
        /// searched.
        /// </summary>
        public static ConfigurationNode FindCategoryNodeByName(ConfigurationNode parentNode, string name)
        {
            foreach (ConfigurationNode node in parentNode.Nodes)
            {
                // Children of other node types are skipped even when their name matches.
                if (node is CategoryNode && node.Name == name) return node;
            }
            return null;
        }
        
    }
}
