using System.Xml;
using System.Security.Principal;
using MS.Internal.Services;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MS.Services.Properties;

namespace MS.Services.Generators.XMLRPCClasses
{
    class XMLRPCRequestBuilder
    {
        /// <summary>
        /// The reader is accepted but not read or stored.
        /// </summary>
        public XMLRPCRequestBuilder(XmlTextReader reader)
        {
            
        }
    }
}
