using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services
{
	/// <summary>
	/// Creates service providers from the application's configuration.
	/// </summary>
	public class BriteZaFactory
	{
		/// <summary>
		/// A ServiceProvider holds the state of one request, so every call builds a new one.
		/// </summary>
		public static IMSServiceProvider CreateServiceProvider()
		{
			return new BriteZaProviderFactory(new SystemConfigurationSource()).CreateDefault();
		}
	}
}
