/*
 * Each property reads and writes the base element's indexer under the attribute name held in the
 * constant above it. XSLTManager passes Url, Debug, EnableScript and EnableDocumentFunction to
 * XslCompiledTransform, and XSLTManagerDataCollection keys profiles by Name.
 */
using System;
using System.Configuration;

namespace CYVALIX.EnterpriseLibrary.XSLTManager
{
    /// <summary>
    /// One XSLT manager profile: the style sheet at Url, compiled with or without debug information,
    /// script blocks and the document() function.
    /// </summary>
    public class XSLTManagerData : ConfigurationElement
    {
        /// <summary>
        /// XSLTManagerDataCollection.CreateNewElement needs this constructor to build each profile
        /// read from configuration.
        /// </summary>
        public XSLTManagerData()
        {
        }

        public XSLTManagerData(String name)
        {
            Name = name;
        }

        const String nameProperty = "name";
        /// <summary>
        /// Name is the key that XSLTManagerDataCollection.Get and GetElementKey use to find this
        /// profile.
        /// </summary>
        [ConfigurationProperty(nameProperty, IsKey = true, IsRequired = true)]
        public String Name
        {
            get { return (String)this[nameProperty]; }
            set { this[nameProperty] = value; }
        }

        const String debugProperty = "debug";
        [ConfigurationProperty(debugProperty, IsRequired = false)]
        public Boolean Debug
        {
            // An absent optional Boolean reads as false, so debug information, script and
            // document() stay off unless set.
            get { return (Boolean)this[debugProperty]; }
            set { this[debugProperty] = value; }
        }

        /// <summary>
        /// The style sheet; a relative path is taken from the application's base folder.
        /// </summary>
        const String urlProperty = "url";
        /// <summary>
        /// Loading the section fails when a profile has no url attribute.
        /// </summary>
        [ConfigurationProperty(urlProperty, IsRequired = true)]
        public String Url
        {
            get { return (String)this[urlProperty]; }
            set { this[urlProperty] = value; }
        }

        const String mimeTypeProperty = "mimeType";
        [ConfigurationProperty(mimeTypeProperty, IsRequired = false)]
        public String MimeType
        {
            get { return (String)this[mimeTypeProperty]; }
            set { this[mimeTypeProperty] = value; }
        }

        const String enableScriptProperty = "enableScript";
        [ConfigurationProperty(enableScriptProperty, IsRequired = false)]
        public Boolean EnableScript
        {
            // Passed as the second XsltSettings argument; it allows msxsl:script blocks in the
            // style sheet.
            get { return (Boolean)this[enableScriptProperty]; }
            set { this[enableScriptProperty] = value; }
        }

        const String enableDocumentFunctionProperty = "enableDocumentFunction";
        [ConfigurationProperty(enableDocumentFunctionProperty, IsRequired = false)]
        public Boolean EnableDocumentFunction
        {
            // Passed as the first XsltSettings argument.
            get { return (Boolean)this[enableDocumentFunctionProperty]; }
            set { this[enableDocumentFunctionProperty] = value; }
        }
    }
}
