/*
 * Builds ServiceProvider instances by name from a configuration source. All lookup and creation
 * logic comes from the Enterprise Library base factory.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;

namespace MS.Services
{
	public class BriteZaProviderFactory : LocatorNameTypeFactoryBase<ServiceProvider>
	{
		protected BriteZaProviderFactory() 
		{}

		public BriteZaProviderFactory(IConfigurationSource configurationSource) : base(configurationSource)
		{}
	}
}
