/*
 * Guards a call by running a configured stored procedure and letting the call go ahead only when
 * the first column of the first result row is non-zero. The constructor copies the procedure and
 * connection names from DatabaseShieldData. Protect has GetCommand build the command from name and
 * value pairs, runs it through the Enterprise Library Database, and turns a zero result, an empty
 * result or any failure into ShieldException.
 */
using System;
using MS.Services.Configuration;
using MS.Services.Configuration.Shields;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace MS.Services.Shields
{
    [ConfigurationElementType(typeof(DatabaseShieldData))]
    public class DatabaseShield : BaseShield
    {
        #region fields
        private string storedProcedureName;
        private string connectionStringName;

        private DatabaseShieldData data;
        #endregion
        
        #region constructors
        public DatabaseShield(ShieldData shieldData)
        {
            // Null or empty names in the configuration leave the matching field null.
            data = shieldData as DatabaseShieldData;

            if (!String.IsNullOrEmpty(data.StoredProcedureName))
                storedProcedureName = data.StoredProcedureName;
            
            if (!String.IsNullOrEmpty(data.ConnectionStringName))
                connectionStringName = data.ConnectionStringName;
            
        }
        #endregion

        public override NamedElementCollection<ShieldParameterData> Parameters
        {
            get
            {
                return data.Parameters;
            }
        }

        private SqlCommand GetCommand(String[][] parameters, String serviceName, String atomName, String shieldName, String cacheName)
        {
            SqlCommand command = null;


            command = new SqlCommand();
            command.CommandText = storedProcedureName;
            command.CommandType = CommandType.StoredProcedure;

            SqlParameter returnParameter = new SqlParameter();
            
            foreach (String[] parameter in parameters)
                command.Parameters.Add(new SqlParameter(parameter[0], parameter[1]));

            returnParameter.ParameterName = "@@RETURN_VALUE";
            returnParameter.SqlDbType = SqlDbType.Int;
            returnParameter.Size = 4;
            returnParameter.Precision = 10;
            returnParameter.Direction = System.Data.ParameterDirection.ReturnValue;
            command.Parameters.Add(returnParameter);

            return command;
        }

        public override void Protect(String[][] parameters, String serviceName, String atomName, String shieldName, String cacheName, IBriteZaContext context)
        {
            // The database is looked up by the configured connection string name each time Protect
            // runs.
            Database database = DatabaseFactory.CreateDatabase(connectionStringName);

            SqlCommand command = GetCommand(parameters, serviceName, atomName, shieldName, cacheName);
            try
            {
                using (IDataReader reader = database.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // GetInt32 needs the first column to be an integer; any other type throws
                        // and is wrapped by the catch below.
                        Int32 result = reader.GetInt32(0);

                        if (result == 0)
                            throw new ShieldException(String.Format(Services.Properties.Resources.ShieldException,shieldName,atomName), new Exception(shieldName+" Shield returned FALSE!"));
                    }
                    else
                    {
                        throw new ShieldException(String.Format(Services.Properties.Resources.ShieldException, shieldName, atomName), new Exception(shieldName+" Shield didn't return any rows."));
                    }
                }
            }
            catch (Exception ex)
            {
                // This handler also catches the two ShieldExceptions thrown above, so a FALSE
                // result or an empty result reaches the caller as the inner exception of this
                // outer ShieldException.
                throw new ShieldException(shieldName + ": Database Operation Failed On DatabaseShield! ", ex);
            }
        }
    }
}
