/*
 * XSLTFactory fetches this section by SectionName, takes DefaultXSLTManager when no profile name
 * is given, and looks the profile up in XSLTManagers.
 */
using System;
using System.Configuration;

namespace CYVALIX.EnterpriseLibrary.XSLTManager
{
    /// <summary>
    /// The XSLTManagerConfiguration section: the XSLT manager profiles and the name of the default one.
    /// </summary>
    public class XSLTManagerSettings : ConfigurationSection
    {
        /// <summary>
        /// Must equal the section name registered in the configuration file, or GetSection returns
        /// null.
        /// </summary>
        public const String SectionName = "XSLTManagerConfiguration";

        const String defaultXSLTManagerProperty = "defaultXSLTManager";
        [ConfigurationProperty(defaultXSLTManagerProperty, IsRequired = false)]
        public String DefaultXSLTManager
        {
            get { return (String)this[defaultXSLTManagerProperty]; }
            set { this[defaultXSLTManagerProperty] = value; }
        }

        const String xsltManagersProperty = "xsltManagers";
        [ConfigurationProperty(xsltManagersProperty, IsRequired = false)]
        public XSLTManagerDataCollection XSLTManagers
        {
            // Without an xsltManagers element the collection is empty, so any lookup gives null.
            get { return (XSLTManagerDataCollection)this[xsltManagersProperty]; }
        }
    }
}
