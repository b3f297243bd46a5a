using System;
using System.Configuration;

namespace CYVALIX.EnterpriseLibrary.XSLTManager
{
    /// <summary>
    /// Makes XSLT managers from the application's XSLTManagerConfiguration section.
    /// </summary>
    public static class XSLTFactory
    {
        /// <summary>
        /// The profile with that name; a null or empty name gives the default profile.
        /// </summary>
        public static XSLTManager GetXSLTManager(String name)
        {
            XSLTManagerSettings settings = (XSLTManagerSettings)ConfigurationManager.GetSection(XSLTManagerSettings.SectionName);
            if (settings == null)
                throw new ConfigurationErrorsException("The configuration has no " + XSLTManagerSettings.SectionName + " section.");

            if (String.IsNullOrEmpty(name))
                name = settings.DefaultXSLTManager;

            XSLTManagerData data = String.IsNullOrEmpty(name) ? null : settings.XSLTManagers.Get(name);
            if (data == null)
                throw new ConfigurationErrorsException("The " + XSLTManagerSettings.SectionName + " section has no XSLT manager named '" + name + "'.");

            return new XSLTManager(data);
        }
    }
}
