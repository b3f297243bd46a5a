/*
 * Validates a parameter by running a configured SQL text command with the value bound as a typed
 * parameter. The first column of the first row is read as an integer: zero accepts the value, and
 * any other number raises ParameterException. No rows, or any database failure, raise
 * ValidatorExecutionException. No client-side code is generated, and the help text gives only the
 * validator name.
 */
using System;
using System.Text;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;




namespace MS.Services.Validators
{
    [ConfigurationElementType(typeof(SQLValidatorData))]
    public class SQLValidator:BaseValidator
    {
        #region fields

        /// <summary>
        /// Empty strings are the defaults and stay in place when the configuration leaves these
        /// settings blank.
        /// </summary>
        string sql = "";
        string connectionStringName = "";
        string name = "";
        #endregion


        #region constructor

        public SQLValidator(ValidatorData validatorData)
        {
            SQLValidatorData data = validatorData as SQLValidatorData;

            if (!String.IsNullOrEmpty(data.SQLStatement))
                sql = data.SQLStatement;
                
            
            if (!String.IsNullOrEmpty(data.ConnectionStringName))
                connectionStringName = data.ConnectionStringName;

            name = data.Name;
        }
        #endregion

        public override bool Validate(ParameterData parameterData, String data, String serviceName, String atomName, String cacheName)
        {
            Database database = DatabaseFactory.CreateDatabase(connectionStringName);
            
            // The SQL must use the name given by parameterData.ParameterName. For example, with
            // "SELECT COUNT(*) FROM Users WHERE Name = @name", a result of 0 accepts the value.
            DbCommand sqlCommand = database.GetSqlStringCommand(sql);
            
            sqlCommand.CommandType = CommandType.Text;
            
            // The value is passed as the string that was received; the DbType from the mapping
            // below tells the provider what type to send.
            database.AddInParameter(sqlCommand,parameterData.ParameterName, GetDbTypeFromParameterType(parameterData.Type),data);

            int result = 0;

            try
            {
                using (IDataReader reader = database.ExecuteReader(sqlCommand))
                {
                    if (reader.Read())
                    {
                        result = reader.GetInt32(0);
                    }
                    else
                    {
                        // Thrown inside the try, so the catch below wraps it again, and the
                        // message about missing rows ends up one level deeper.
                        throw new ValidatorExecutionException(atomName, parameterData.Name, name, new Exception("No records found. A SQLValidator must return at least one row."));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ValidatorExecutionException(atomName, parameterData.Name, name, ex);
            }

            // The check sits outside the try, so a rejection surfaces as ParameterException and is
            // not wrapped as an execution failure.
            if (result!=0)
                throw new ParameterException(parameterData.Name, String.Format(Services.Properties.Resources.ParameterValidationException, data == null ? "" : data.ToString()));

            return true;
        }

        /// <summary>
        /// Float maps to Double, Char maps to fixed-length string, and TimeStamp maps to Binary.
        /// Any type not listed falls back to String.
        /// </summary>
        private DbType GetDbTypeFromParameterType(ParameterTypeType type)
        {
            switch (type)
            {
                case ParameterTypeType.Binary:
                    {
                        return DbType.Binary;
                    }
                case ParameterTypeType.Boolean:
                    {
                        return DbType.Boolean;
                    }
                case ParameterTypeType.Byte:
                    {
                        return DbType.Byte;
                    }
                case ParameterTypeType.Char:
                    {
                        return DbType.StringFixedLength;
                    }
                case ParameterTypeType.Double:
                    {
                        return DbType.Double;
                    }
                case ParameterTypeType.DateTime:
                    {
                        return DbType.DateTime;
                    }
                case ParameterTypeType.Decimal:
                    {
                        return DbType.Decimal;
                    }
                case ParameterTypeType.Float:
                    {
                        return DbType.Double;
                    }
                case ParameterTypeType.Int32:
                    {
                        return DbType.Int32;
                    }
                case ParameterTypeType.Int64:
                    {
                        return DbType.Int64;
                    }
                case ParameterTypeType.Int16:
                    {
                        return DbType.Int16;
                    }
                case ParameterTypeType.String:
                    {
                        return DbType.String;
                    }
                case ParameterTypeType.TimeStamp:
                    {
                        // TimeStamp is the eight-byte row version.
                        return DbType.Binary;
                    }
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// Returns nothing, because this validator runs only on the server.
        /// </summary>
        public override string GetClientSyncCode(ParameterData parameterData)
        {
            return "";
        }

        public override string GetClientAsyncCode(ParameterData parameterData)
        {
            return "";
        }

        /// <summary>
        /// The help text gives only the validator name; the SQL and connection name are not shown.
        /// </summary>
        public override String GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>Name: </b>");
            sb.Append(name);
            sb.Append(" -&gt; SQL Validator.");
            sb.Append("<br>");

            return sb.ToString();
        }
    }
}
