// Stand-in for Enterprise Library's Data block (Microsoft.Practices.EnterpriseLibrary.Data), which no
// registry serves: written from the calls in 002_MSServices. A database is an entry of <connectionStrings>;
// its providerName is looked up in ADO.NET's DbProviderFactories (system.data/DbProviderFactories).
using System.Configuration;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
	public static class DatabaseFactory
	{
		/// <summary>Makes the Database of the connection string entry with this name.</summary>
		public static Database CreateDatabase(string name)
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
			if (settings == null)
				throw new ConfigurationErrorsException("The connection string \"" + name + "\" is not in <connectionStrings>.");

			return new Database(settings.ConnectionString, DbProviderFactories.GetFactory(settings.ProviderName));
		}
	}
}
