// Stand-in for Enterprise Library's Data block Database (see DatabaseFactory.cs): runs commands on the
// ADO.NET provider of one connection string. A command built for another provider (the SqlCommand
// stored-procedure calls of DatabaseExecutor, DatabaseValidator and DatabaseShield) is carried over to
// this provider: its text, type and parameters, names without the '@' prefix, and a ReturnValue
// parameter runs as an OUT parameter of the same name (MariaDB procedures return no value). Output,
// input-output and return values are copied back into the caller's parameters.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
	public class Database
	{
		private readonly string connectionString;
		private readonly DbProviderFactory factory;
		private readonly Type commandType;

		public Database(string connectionString, DbProviderFactory factory)
		{
			this.connectionString = connectionString;
			this.factory = factory;
			using (DbCommand command = factory.CreateCommand())
				commandType = command.GetType();
		}

		public DbCommand GetSqlStringCommand(string query)
		{
			DbCommand command = factory.CreateCommand();
			command.CommandText = query;
			command.CommandType = CommandType.Text;
			return command;
		}

		public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.DbType = dbType;
			parameter.Direction = ParameterDirection.Input;
			parameter.Value = value ?? DBNull.Value;
			command.Parameters.Add(parameter);
		}

		public int ExecuteNonQuery(DbCommand command)
		{
			using (DbConnection connection = Open())
			{
				DbCommand run = Prepare(command, connection);
				int rows = run.ExecuteNonQuery();
				CopyBack(run, command);
				return rows;
			}
		}

		public DataSet ExecuteDataSet(DbCommand command)
		{
			using (DbConnection connection = Open())
			{
				DbCommand run = Prepare(command, connection);
				DataSet dataSet = new DataSet();
				using (DbDataAdapter adapter = factory.CreateDataAdapter())
				{
					adapter.SelectCommand = run;
					adapter.Fill(dataSet);
				}
				CopyBack(run, command);
				return dataSet;
			}
		}

		/// <summary>The connection closes with the reader.</summary>
		public IDataReader ExecuteReader(DbCommand command)
		{
			DbConnection connection = Open();
			try
			{
				return Prepare(command, connection).ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				connection.Close();
				throw;
			}
		}

		private DbConnection Open()
		{
			DbConnection connection = factory.CreateConnection();
			connection.ConnectionString = connectionString;
			connection.Open();
			return connection;
		}

		private DbCommand Prepare(DbCommand command, DbConnection connection)
		{
			DbCommand run = command;
			if (!commandType.IsInstanceOfType(command))
			{
				run = factory.CreateCommand();
				run.CommandText = command.CommandText;
				run.CommandType = command.CommandType;
				foreach (DbParameter parameter in command.Parameters)
				{
					DbParameter copy = factory.CreateParameter();
					copy.ParameterName = parameter.ParameterName.TrimStart('@');
					copy.DbType = parameter.DbType;
					copy.Size = parameter.Size;
					copy.Direction = parameter.Direction == ParameterDirection.ReturnValue ? ParameterDirection.Output : parameter.Direction;
					copy.Value = parameter.Value ?? DBNull.Value;
					run.Parameters.Add(copy);
				}
			}
			run.Connection = connection;
			return run;
		}

		private static void CopyBack(DbCommand run, DbCommand command)
		{
			if (run == command)
				return;
			for (int i = 0; i < command.Parameters.Count; i++)
				if (command.Parameters[i].Direction != ParameterDirection.Input)
					command.Parameters[i].Value = run.Parameters[i].Value;
		}
	}
}
