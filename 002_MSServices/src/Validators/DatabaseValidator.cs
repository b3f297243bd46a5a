/*
 * Validates a parameter value by calling a configured stored procedure on a named connection: the
 * value is its single input, and a nonzero return value rejects it. Validate either returns true
 * or throws, so callers never see false, and no client-side check code is produced.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;

using MS.Services.Configuration;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace MS.Services.Validators
{
	[ConfigurationElementType(typeof(DatabaseValidatorData))]
	public class DatabaseValidator : BaseValidator
	{
		private string storedProcedureName = "";
		private string connectionStringName = "";
		private string name = "";

		public DatabaseValidator(ValidatorData validatorData)
		{
			DatabaseValidatorData data = validatorData as DatabaseValidatorData;

			// Empty or missing settings keep the empty-string defaults.
			if (!string.IsNullOrEmpty(data.StoredProcedureName))
				storedProcedureName = data.StoredProcedureName;

			if (!string.IsNullOrEmpty(data.ConnectionStringName))
				connectionStringName = data.ConnectionStringName;

			name = data.Name;
		}

		/// <summary>
		/// Builds a stored-procedure command with the input at index 0 and the return value read
		/// back by name after execution.
		/// </summary>
		private SqlCommand GetCommand(string serviceName, string atomName, string parameterName, string cacheName)
		{
			var command = new SqlCommand();
			command.CommandText = storedProcedureName;
			command.CommandType = CommandType.StoredProcedure;

			// Add parameters to command, which
			// will be passed to the stored procedure
			command.Parameters.Add(new SqlParameter("@@Parameter1", null));
			command.Parameters.Add(new SqlParameter("@@RETURN_VALUE", SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, 10, 0, null, DataRowVersion.Default, null));

			return command;
		}

		public override bool Validate(ParameterData parameterData, string data, string serviceName, string atomName, string cacheName)
		{
			// The database object is resolved from the connection string name on each call.
			Database database = DatabaseFactory.CreateDatabase(connectionStringName);

			SqlCommand command = GetCommand(serviceName, atomName, parameterData.Name, cacheName);
			command.Parameters[0].Value = data;
			try
			{
				database.ExecuteNonQuery(command);
			}
			catch (Exception ex)
			{
				// Any failure to run the procedure is wrapped with the atom, parameter and
				// validator names.
				throw new ValidatorExecutionException(atomName, parameterData.Name, name, ex);
			}

			// A return of 1, for example, throws a ParameterException whose message is formatted
			// with the rejected value, or with an empty string when the value is null.
			if ((int)command.Parameters["@@RETURN_VALUE"].Value != 0)
				throw new ParameterException(parameterData.Name, string.Format(Properties.Resources.ParameterValidationException, data == null ? "" : data.ToString()), null);

			return true;
		}

		public override string GetClientSyncCode(ParameterData parameterData)
		{
			return "";
		}

		public override string GetClientAsyncCode(ParameterData parameterData)
		{
			return "";
		}

		public override string GetHelpHTML()
		{
			var sb = new StringBuilder();
			sb.Append("<b>Name: </b>");
			sb.Append(name);
			sb.Append(" -&gt; Database Validator.");

			sb.Append("<br>");

			return sb.ToString();
		}
	}
}
