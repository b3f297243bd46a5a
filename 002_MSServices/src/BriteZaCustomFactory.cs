/*
 * Enterprise Library custom factory that builds a ServiceProvider from the BriteZa settings in
 * a configuration source and registers it with the ObjectBuilder context that asked for it. The
 * name argument only keys the registration; the settings are read from the whole configuration
 * view.
 */
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace MS.Services
{
	public class BriteZaCustomFactory : Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder.ICustomFactory
	{
		#region ICustomFactory Members

		public object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder.ConfigurationReflectionCache reflectionCache)
        {
			BriteZaConfigurationView configurationView = new BriteZaConfigurationView(configurationSource);
			ServiceProvider createdObject = new ServiceProvider(configurationView.BriteZaSettings);
			
			// Registration under the ServiceProvider type and this name lets later lookups for
			// that name return this same instance.
			RegisterObject(context, name, createdObject);
			
			return createdObject;
		}

		private static void RegisterObject(IBuilderContext context, string name, ServiceProvider createdObject)
		{
				// Register the created object with the build context
			if(context.Locator != null)
                context.Locator.Add( new NamedTypeBuildKey(typeof(ServiceProvider), name), createdObject);
            
				// If lifetime storage in the context is available, add the created
				// object to the lifetime container (allows tracing objects to dispose)
			if(context.Lifetime != null)
			{
				context.Lifetime.Add(createdObject);
			}
		}
		#endregion
	}
}
