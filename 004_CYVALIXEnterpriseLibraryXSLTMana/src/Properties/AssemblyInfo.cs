using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using CYVALIX.EnterpriseLibrary.XSLTManager.Configuration.Design;

// The configuration console finds the plug-in's design manager through this attribute.
[assembly: ConfigurationDesignManager(typeof(XSLTConfigurationDesignManager))]
