using System;
using System.Data;
using System.Data.Common;
using MS.Services.Configuration;
using MS.Services.Configuration.Shields;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace MS.Services.Shields
{
    /// <summary>
    /// Runs an SQL statement with the shield's parameters; the call passes only when the first
    /// column of the first row is a nonzero int, as with DatabaseShield.
    /// </summary>
    [ConfigurationElementType(typeof(SQLShieldData))]
    public class SQLShield : BaseShield
    {
        private SQLShieldData data;

        public SQLShield(ShieldData shieldData)
        {
            data = shieldData as SQLShieldData;
        }

        public override NamedElementCollection<ShieldParameterData> Parameters
        {
            get { return data.Parameters; }
        }

        /// <summary>
        /// Each inner array holds the parameter name used in the statement and its value.
        /// </summary>
        public override void Protect(String[][] parameters, String serviceName, String atomName, String shieldName, String cacheName, IBriteZaContext context)
        {
            try
            {
                Database database = DatabaseFactory.CreateDatabase(data.ConnectionStringName);
                DbCommand command = database.GetSqlStringCommand(data.SQLStatement);
                foreach (String[] parameter in parameters)
                    database.AddInParameter(command, parameter[0], DbType.String, parameter[1]);

                using (IDataReader reader = database.ExecuteReader(command))
                {
                    if (!reader.Read())
                        throw new ShieldException(String.Format(Services.Properties.Resources.ShieldException, shieldName, atomName), new Exception(shieldName + " Shield didn't return any rows."));
                    if (reader.GetInt32(0) == 0)
                        throw new ShieldException(String.Format(Services.Properties.Resources.ShieldException, shieldName, atomName), new Exception(shieldName + " Shield returned FALSE!"));
                }
            }
            catch (ShieldException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ShieldException(shieldName + ": Database Operation Failed On SQLShield! ", ex);
            }
        }
    }
}
