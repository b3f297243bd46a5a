using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Design;

// The configuration console finds the plug-in's design manager through this attribute.
[assembly: ConfigurationDesignManager(typeof(BriteZaConfigurationDesignManager))]
