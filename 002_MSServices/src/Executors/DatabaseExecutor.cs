/*
 * Runs a configured stored procedure for an atom. The constructor reads the procedure name and
 * connection string name from configuration and creates the database. Execute builds a SqlCommand
 * with one parameter per atom parameter, taking input values from the context's execution
 * collection. One-way atoms without output parameters run as a non-query and the generator is
 * never called. Otherwise the result set is written between a generator header and footer, and
 * output and return values are copied back into that same execution collection before
 * WriteParameters. Errors while running the procedure are rethrown as ExecutorExecutionException,
 * while errors while writing go to the generator's WriteException.
 */
#region Using directives

using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using ExecutionParameters = System.Collections.Hashtable;

using ExecutionResults = System.Collections.Hashtable;

#endregion

namespace MS.Services.Executors
{
	[ConfigurationElementType(typeof(DatabaseExecutorData))]
	public class DatabaseExecutor : BaseExecutor
	{
		/// <summary>
		/// Stays null when configuration gives an empty name.
		/// </summary>
		private string storedProcedureName;
		private Database database;

		/// <summary>
		/// The configuration must be a DatabaseExecutorData, because the as cast gives null for any
		/// other type and the property reads below would then throw.
		/// </summary>
		public DatabaseExecutor(ExecutorData executorData)
		{
			DatabaseExecutorData databaseExecutorData = executorData as DatabaseExecutorData;

			if(!string.IsNullOrEmpty(databaseExecutorData.StoredProcedureName)) 
				storedProcedureName = databaseExecutorData.StoredProcedureName;

			// An empty connection string name leaves database null, so Execute needs this name to
			// be configured.
			if(!string.IsNullOrEmpty(databaseExecutorData.ConnectionStringName)) 
				database = DatabaseFactory.CreateDatabase(databaseExecutorData.ConnectionStringName);
		}

		#region Executor Members

		public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
		{
			ExecutionParameters parameters = context.Parameters.ExecutionCollection;
			SqlParameter param;
			string value;
			DataSet dataset;
			
			SqlCommand command = new SqlCommand();
			command.CommandText = storedProcedureName;
			command.CommandType = CommandType.StoredProcedure;

			// ParameterName is the stored procedure's parameter name, while Name is the key into
			// the execution collection and into the results.
			foreach(ParameterData parameterData in atom.Parameters)
			{
				param = new SqlParameter();
				param.ParameterName = parameterData.ParameterName;
				param.SqlDbType = GetSqlTypeFromParameterType(parameterData.Type);
				param.Size = parameterData.Size;
				param.Precision = (byte) parameterData.Precision;

				switch(parameterData.Direction)
				{
					case ParameterDirection.Input:
						param.Direction = System.Data.ParameterDirection.Input;
						// Only string values are used, so a missing key or a value of another type
						// is sent as DBNull.
						value = parameters[parameterData.Name] as string;
						if (value != null) param.Value = value;
						else param.Value = DBNull.Value;
						break;
					case ParameterDirection.Output:
						param.Direction = System.Data.ParameterDirection.Output;
						break;
					case ParameterDirection.InputOutput:
						param.Direction = System.Data.ParameterDirection.InputOutput;
						value = parameters[parameterData.Name] as string;
						if (value != null) param.Value = value;
						else param.Value = DBNull.Value;
						break;
					case ParameterDirection.Return:
						param.Direction = System.Data.ParameterDirection.ReturnValue;
						break;
				}
                command.Parameters.Add(param);
			}

		    // Both conditions must hold for the quiet path, so a one-way atom that declares any
		    // output parameter still runs as a dataset query.
		    if (atom.OneWay && !atom.HasOutputParameters())
            {
                //Execute the Stored Procedure, call the generator, and handle errors.
                try
                {
                    database.ExecuteNonQuery(command);
                }
                catch (Exception e)
                {
                    throw new ExecutorExecutionException(atom.Name, e);
                }
            }
            else
            {
                //Execute the Stored Procedure, call the generator, and handle errors.
                try
                {
                    dataset = database.ExecuteDataSet(command);
                }
                catch (Exception e)
                {
                    throw new ExecutorExecutionException(atom.Name, e);
                }

                // The header is written only after the procedure succeeds, so a failed call throws
                // without any generator output, and the finally block always pairs this header
                // with a footer.
                generator.WriteHeader(true);
                try
                {
                    generator.WriteDetail(dataset);

                    // This is the same hashtable the input values came from, so an output stored
                    // under the same Name replaces the input value.
                    ExecutionResults results = context.Parameters.ExecutionCollection;

                    foreach(ParameterData parameterData in atom.Parameters)
                    {
                        // Only Output and Return values are copied back, not InputOutput. DBNull
                        // gives an empty string through ToString, but a null Value throws here and
                        // is reported through WriteException.
                        if (parameterData.Direction == ParameterDirection.Output ||
                            parameterData.Direction == ParameterDirection.Return) 
                            if (results.ContainsKey(parameterData.Name))
                                results[parameterData.Name] = command.Parameters[parameterData.ParameterName].Value.ToString();
                            else
                                results.Add(parameterData.Name, command.Parameters[parameterData.ParameterName].Value.ToString());
                    }

                    generator.WriteParameters();
                }
                catch (Exception e)
                {
                    generator.WriteException(e);
                }
                finally
                {
                    generator.WriteFooter(true);
                }
            }
		}

		#endregion

		/// <summary>
		/// Double and Float both map to Float, and any unlisted type falls back to VarChar.
		/// </summary>
		private SqlDbType GetSqlTypeFromParameterType(ParameterTypeType type)
		{
			switch(type)
			{
				case ParameterTypeType.Binary:
					return SqlDbType.Binary;
				case ParameterTypeType.Boolean:
					return SqlDbType.Bit;
				case ParameterTypeType.Byte:
					return SqlDbType.TinyInt;
				case ParameterTypeType.Char:
					return SqlDbType.Char;
				case ParameterTypeType.Double:
					return SqlDbType.Float;
				case ParameterTypeType.DateTime:
					return SqlDbType.DateTime;
				case ParameterTypeType.Decimal:
					return SqlDbType.Decimal;
				case ParameterTypeType.Float:
					return SqlDbType.Float;
				case ParameterTypeType.Int32:
					return SqlDbType.Int;
				case ParameterTypeType.Int64:
					return SqlDbType.BigInt;
				case ParameterTypeType.Int16:
					return SqlDbType.SmallInt;
				case ParameterTypeType.String:
					return SqlDbType.VarChar;
				case ParameterTypeType.TimeStamp:
					return SqlDbType.Timestamp;
				default:
					//Default to a VarChar.
					return SqlDbType.VarChar;
			}
		}

		/// <summary>
		/// Uses the same mapping as the switch in Execute, and any unknown direction becomes Input.
		/// </summary>
		private System.Data.ParameterDirection GetDirection(ParameterDirection direction)
		{
			switch(direction)
			{
				case ParameterDirection.Input:
					return System.Data.ParameterDirection.Input;
				case ParameterDirection.InputOutput:
					return System.Data.ParameterDirection.InputOutput;
				case ParameterDirection.Output:
					return System.Data.ParameterDirection.Output;
				case ParameterDirection.Return:
					return System.Data.ParameterDirection.ReturnValue;
				default:
					return System.Data.ParameterDirection.Input;
			}
		}
	}
}
