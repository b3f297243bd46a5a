/*
 * Parses an XML-RPC methodCall document from a reader and exposes the trimmed method name and the
 * positional parameter values. Malformed XML is rejected with a parse exception, and a missing or
 * blank method name with an invalid-name exception.
 */
using System.Xml;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MS.Services.Properties;
using System.Collections.Specialized;

namespace MS.Services.Generators.XMLRPCClasses
{
    /// <summary>
    /// Reads an XML-RPC methodCall: the method name names the atom, and the values, by
    /// position, become the parameters P0..Pn that ServiceProvider renames to the atom's
    /// input parameters.
    /// </summary>
    class XMLRPCRequestBuilder
    {
        private string methodName;
        private NameValueCollection parameters = new NameValueCollection();

        public XMLRPCRequestBuilder(XmlTextReader reader)
        {
            XmlDocument document = new XmlDocument();
            // Clearing the resolver stops the reader from fetching external DTDs or entities while
            // the document loads.
            reader.XmlResolver = null;
            try
            {
                document.Load(reader);
            }
            catch (XmlException ex)
            {
                throw new XmlParseException(ex.Message, ex.LineNumber, ex.LinePosition, ex);
            }

            XmlNode name = document.SelectSingleNode("/methodCall/methodName");
            // An absent methodName element is treated like an empty one, so both cases throw
            // below.
            methodName = name == null ? "" : name.InnerText.Trim();
            if (methodName.Length == 0)
                throw new XMLRPCInvalidMethodNameException(methodName, null);

            int position = 0;
            foreach (XmlNode value in document.SelectNodes("/methodCall/params/param/value"))
            {
                // InnerText joins all nested text, so a struct or array value becomes one
                // concatenated string.
                string text = value.InnerText;
                // <boolean> carries 1 or 0.
                if (value.FirstChild != null && value.FirstChild.Name == "boolean")
                    text = text.Trim() == "1" ? "true" : "false";
                // Names follow document order; for example, three values give P0, P1 and P2.
                parameters.Add("P" + position++, text);
            }
        }

        public string MethodName
        {
            get { return methodName; }
        }

        public NameValueCollection Parameters
        {
            get { return parameters; }
        }
    }
}
