using System;
using System.Configuration;

namespace CYVALIX.EnterpriseLibrary.XSLTManager
{
    /// <summary>
    /// The profiles of the section, as &lt;add name="..."/&gt; elements keyed by name.
    /// </summary>
    public class XSLTManagerDataCollection : ConfigurationElementCollection
    {
        public void Add(XSLTManagerData data)
        {
            BaseAdd(data);
        }

        /// <summary>
        /// The profile with that name, or null.
        /// </summary>
        public XSLTManagerData Get(String name)
        {
            return (XSLTManagerData)BaseGet(name);
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new XSLTManagerData();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((XSLTManagerData)element).Name;
        }
    }
}
