using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace CYVALIX.EnterpriseLibrary.XSLTManager
{
    /// <summary>
    /// A compiled XSLT manager profile.
    /// </summary>
    public class XSLTManager
    {
        private XslCompiledTransform transform;

        public XSLTManager(XSLTManagerData data)
        {
            // A relative Url is taken from the application's base folder, not the current directory.
            String baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFolder += Path.DirectorySeparatorChar;
            Uri url = new Uri(new Uri(baseFolder), data.Url);

            transform = new XslCompiledTransform(data.Debug);
            transform.Load(url.AbsoluteUri, new XsltSettings(data.EnableDocumentFunction, data.EnableScript), new XmlUrlResolver());
        }

        public void Transform(XmlReader input, XsltArgumentList arguments, XmlWriter results)
        {
            transform.Transform(input, arguments, results);
        }
    }
}
