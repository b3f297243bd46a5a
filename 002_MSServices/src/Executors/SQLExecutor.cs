/*
 * Runs a configured SQL text command for an atom and passes the result to a generator. The
 * constructor reads the statement and the connection string name from SQLExecutorData and creates
 * the Enterprise Library Database once. Execute builds a new DbCommand on each call and binds
 * every atom parameter, taking input values by name from the context's execution parameters. It
 * then either runs the command with no output or fills a DataSet. Output and return values are
 * written back into that same collection before WriteParameters, so they appear in the response as
 * strings.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Generators;

namespace MS.Services.Executors
{
    /// <summary>
    /// Represents the execution of a SQL query
    /// </summary>
    [ConfigurationElementType(typeof(SQLExecutorData))]
    public class SQLExecutor : BaseExecutor
    {

        #region Private Members

        /// <summary>
        /// Instruçao SQL
        /// </summary>
        private string sql;

        /// <summary>
        /// Database a utilizar para esta execução
        /// </summary>
        private Database database;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SQLExecutor(ExecutorData executorData)
        {
            SQLExecutorData data = executorData as SQLExecutorData;

            // A setting is taken only when it is non-empty. Otherwise the field keeps its default
            // of null.
            if (!String.IsNullOrEmpty(data.SqlStatement))
                sql = data.SqlStatement;

            // The Database is created once per executor and reused by every Execute call. The
            // connection string name must exist in the configured connection strings, or creation
            // fails here.
            if(!String.IsNullOrEmpty(data.ConnectionStringName))
                database = DatabaseFactory.CreateDatabase(data.ConnectionStringName);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Runs task
        /// </summary>
        /// <param name="atom">Atom</param>
        /// <param name="context">Context</param>
        /// <param name="generator">Generator</param>
        public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
        {
            // Coleção de Parametros de execução
            Hashtable executionParameters = context.Parameters.ExecutionCollection;

            // Create a command for the SQL statement
            DbCommand dbCommand = this.database.GetSqlStringCommand(this.sql);
            // Marks the statement as literal SQL text rather than a stored procedure name.
            dbCommand.CommandType = CommandType.Text;

            // Reused across iterations. Each input case assigns it before use, so one parameter's
            // value never carries over to the next.
            string value = null;
            foreach (ParameterData parameterData in atom.Parameters)
            {

                // Each ParameterData carries two names: ParameterName is the placeholder in the
                // SQL, and Name is the key of its value in the execution collection. The two may
                // differ.
                DbParameter param = dbCommand.CreateParameter();
                param.ParameterName = parameterData.ParameterName;
                param.DbType = GetDbTypeFromParameterType(parameterData.Type);
                param.Size = parameterData.Size;

                switch (parameterData.Direction)
                {
                    case ParameterDirection.Input:
                        {
                            param.Direction = System.Data.ParameterDirection.Input;
                            // Only string values are bound. A missing key or a non-string value
                            // gives null here, which becomes DBNull. For example, the collection
                            // {"Id":"7"} binds "7" for Name "Id", while a collection with no "Id"
                            // entry binds DBNull.
                            value = executionParameters[parameterData.Name] as string;

                            if (value != null)
                                param.Value = value;
                            else
                                param.Value = DBNull.Value;

                            break;
                        }
                    // No value is sent for Output parameters. The database fills them, and they
                    // are read back after execution.
                    case ParameterDirection.Output:
                        {
                            param.Direction = System.Data.ParameterDirection.Output;
                            
                            break;
                        }
                    case ParameterDirection.InputOutput:
                        {
                            param.Direction = System.Data.ParameterDirection.InputOutput;
                            value = executionParameters[parameterData.Name] as string;

                            if (value != null)
                                param.Value = value;
                            else
                                param.Value = DBNull.Value;

                            break;
                        }
                    // Return maps to ADO.NET's ReturnValue direction, which carries a procedure's
                    // return code.
                    case ParameterDirection.Return:
                        {
                            param.Direction = System.Data.ParameterDirection.ReturnValue;
                            break;
                        }

                }
                
                dbCommand.Parameters.Add(param);

            }

            // executa procedure
            if (atom.OneWay && !atom.HasOutputParameters())
            {
                // When the atom is one-way and reports no output parameters, the command runs
                // without reading results. Nothing is written to the generator, not even a header.
                try
                {
                    this.database.ExecuteNonQuery(dbCommand);
                }
                catch (Exception e)
                {
                    // Database errors are wrapped together with the atom name. The generator has
                    // not been called yet, so no partial output exists.
                    throw new ExecutorExecutionException(atom.Name, e);
                }
            }
            else
            {
                DataSet resultSet;

                try
                {
                    // ExecuteDataSet loads every returned result set into memory before any output
                    // starts.
                    resultSet = this.database.ExecuteDataSet(dbCommand);
                }
                catch (Exception e)
                {
                    // This failure also comes before WriteHeader, so the exception goes to the
                    // caller instead of being written into the response.
                    throw new ExecutorExecutionException(atom.Name, e);
                }

                // Write header tags optionaly
                generator.WriteHeader(true);

                try
                {

                    // Output and return values are read after WriteDetail. By then ExecuteDataSet
                    // has consumed every result, and that is when ADO.NET output parameters hold
                    // their values.
                    generator.WriteDetail(resultSet);

                    // Populate output parameters
                    Hashtable parameters = context.Parameters.ExecutionCollection;
                    foreach (ParameterData parameterData in atom.Parameters)
                    {

                        // Only the Output and Return directions are copied back. Each value is
                        // stored as text, and a database NULL (DBNull) becomes an empty string.
                        // Existing keys are overwritten and new keys are added, so Add never meets
                        // a duplicate key.
                        if ((parameterData.Direction == ParameterDirection.Output) || (parameterData.Direction == ParameterDirection.Return))
                            if (parameters.ContainsKey(parameterData.Name))
                                parameters[parameterData.Name] = dbCommand.Parameters[parameterData.ParameterName].Value.ToString();
                            else
                                // Insere o parametro na colecção necessitando que nao exista
                                parameters.Add(parameterData.Name, dbCommand.Parameters[parameterData.ParameterName].Value.ToString());

                    }

                    // Writes the whole execution collection: the inputs plus the values just
                    // copied back.
                    generator.WriteParameters();

                }
                catch (Exception e)
                {
                    // Errors raised while writing details or copying parameters become part of the
                    // output instead of propagating. The finally block then writes the footer in
                    // every case.
                    generator.WriteException(e);
                }
                finally
                {

                    // Write footer tag optionally
                    generator.WriteFooter(true);
                }
        
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns a DbType for a parameter type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private DbType GetDbTypeFromParameterType(ParameterTypeType type)
        {

            // Maps the configured parameter type to the ADO.NET DbType used when binding. For
            // example, Char becomes StringFixedLength.
            switch (type)
            {
                // Several types share a DbType. Float maps to Double and TimeStamp maps to Binary.
                // Unknown types fall back to String.
                case ParameterTypeType.Binary:
                    return DbType.Binary;
                case ParameterTypeType.Boolean:
                    return DbType.Boolean;
                case ParameterTypeType.Byte:
                    return DbType.Byte;
                case ParameterTypeType.Char:
                    return DbType.StringFixedLength;
                case ParameterTypeType.Double:
                    return DbType.Double;
                case ParameterTypeType.DateTime:
                    return DbType.DateTime;
                case ParameterTypeType.Decimal:
                    return DbType.Decimal;
                case ParameterTypeType.Float:
                    return DbType.Double;
                case ParameterTypeType.Int32:
                    return DbType.Int32;
                case ParameterTypeType.Int64:
                    return DbType.Int64;
                case ParameterTypeType.Int16:
                    return DbType.Int16;
                case ParameterTypeType.String:
                    return DbType.String;
                case ParameterTypeType.TimeStamp:
                    return DbType.Binary;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// Lista de Direções para os parametros
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private System.Data.ParameterDirection GetDirection(MS.Services.ParameterDirection direction)
        {
            switch (direction)
            {
                case MS.Services.ParameterDirection.Input:
                    return System.Data.ParameterDirection.Input;
                
                case MS.Services.ParameterDirection.InputOutput:
                    return System.Data.ParameterDirection.InputOutput;

                case MS.Services.ParameterDirection.Output:
                    return System.Data.ParameterDirection.Output;

                case MS.Services.ParameterDirection.Return:
                    return System.Data.ParameterDirection.ReturnValue;
                
                default:
                    return System.Data.ParameterDirection.Input;
            }
        }

        #endregion Private Methods

    }

}
