/*
 * Answers an atom by running an XPath query over an XML file and passing the matched nodes to a
 * generator. Both the file name and the query are templates with {name} placeholders filled from
 * the request's execution parameters. The file name is resolved through Helper.ParseParameters and
 * must stay inside the folder of its fixed prefix. In the query, placeholders become XPath
 * variables that ParameterContext and ParameterVariable resolve. Parsed files are cached under
 * their resolved path until the file changes on disk.
 */
using System;
using System.Text;
using System.Data;
using MS.Services.Configuration.Executors;
using MS.Services.Configuration;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Executors
{
    /// <summary>
    /// Executes querys against XML
    /// </summary>
    [ConfigurationElementType(typeof(XMLExecutorData))]
    public class XMLExecutor : BaseExecutor
    {



        #region Private Members

        /// <summary>
        /// File name template, which may contain {name} placeholders. It stays null when the
        /// configuration gives none.
        /// </summary>
        private string XMLName;

        private string XPath;

        /// <summary>
        /// Indica se deve gerar o resultado em formato XML "RAW" não processado
        /// </summary>
        private bool writeRaw;

        #endregion Private Members
        
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public XMLExecutor(ExecutorData executorData)
        {
            XMLExecutorData data = executorData as XMLExecutorData;

            if (!String.IsNullOrEmpty(data.XMLName))
                XMLName = data.XMLName;
            
            if (!String.IsNullOrEmpty(data.XPath))
                XPath = data.XPath;

            writeRaw = data.WriteRaw;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Get XPathDocument
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>XPathDocument</returns>
        private XPathDocument GetXMLContent( IBriteZaContext context )
        {
            string xmlName;
            XPathDocument xmlContent = null;

            // Parse parameters in XMLName
            if ( XMLName.IndexOf('{') >= 0 )
            {
                // Only names containing '{' go through Helper.ParseParameters. A plain name is
                // used as given.
                xmlName = Helper.ParseParameters(context, this.XMLName);
            }
            else
                xmlName = this.XMLName;

            #region Check filename

            // Existence is checked before the folder check. Both checks throw outside the try
            // below, so they reach the caller with their own messages rather than "Processing
            // XML.".
            if (!File.Exists(xmlName))
            {
                throw new XMLExecutorException(xmlName, "XML does not exist.", null);
            }

            // The folder is taken from the unresolved template, so it comes from configuration and
            // not from parameter values.
            if (!IsWithinTemplateFolder(this.XMLName, xmlName))
            {
                throw new XMLExecutorException(xmlName, "XML is outside the configured folder.", null);
            }

            #endregion Check filename


            try
            {

                ICacheManager cache = CacheFactory.GetCacheManager(context.CacheName);

                // The key uses the resolved path, so each distinct file gets its own entry. Two
                // templates that resolve to the same file share one entry.
                string cacheKey = string.Format("XMLExecutor:{0}", xmlName);

                if (!(cache.Contains(cacheKey)) || cache[cacheKey] == null)
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Parse;
                    // With no resolver, external resources referenced by the file's DTD are not
                    // fetched.
                    settings.XmlResolver = null;

                    using (XmlReader reader = XmlReader.Create(xmlName, settings))
                    {
                        xmlContent = new XPathDocument(reader);
                    }

                    // FileDependency expires the entry when the file changes on disk, so the next
                    // request parses the file again.
                    cache.Add(cacheKey, xmlContent, CacheItemPriority.Normal, null,
                                new FileDependency(xmlName));

                }

                xmlContent = cache[cacheKey] as XPathDocument;
            }
            catch (Exception e)
            {
                throw new XMLExecutorException(xmlName, "Processing XML.", e);
            }

            return xmlContent;

        }

        /// <summary>
        /// Checks that a resolved file name stays inside the folder given by the fixed part of its template
        /// </summary>
        /// <param name="template">Configured XML name</param>
        /// <param name="resolved">XML name with parameters applied</param>
        /// <returns>true if the file lies inside the folder</returns>
        internal static bool IsWithinTemplateFolder(string template, string resolved)
        {
            // An index of -1 (no placeholder) or 0 (template starts with a placeholder) skips the
            // check and returns true.
            int index = template.IndexOf('{');
            if (index <= 0)
                return true;

            // Example: the template "data\xml\{Name}.xml" gives the prefix "data\xml\" and a base
            // folder of "<current directory>\data\xml\". A resolved name of "data\xml\..\keys.xml"
            // expands to "<current directory>\data\keys.xml" and fails the test. A prefix with no
            // separator, such as "file{Id}.xml", uses the current directory.
            string prefix = template.Substring(0, index);
            int separator = prefix.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

            string baseFolder = Path.GetFullPath(separator >= 0 ? prefix.Substring(0, separator + 1) : ".");
            // The trailing separator stops a sibling folder such as "data\xml2\" from matching the
            // base "data\xml".
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFolder += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(resolved);

            // Both paths are fully expanded, so ".." segments are collapsed before this
            // case-insensitive prefix test.
            return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }


        #endregion Private Methods

        #region Public Methods

        public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
        {
            XPathDocument xmlContent = this.GetXMLContent( context );

            XPathNavigator navigator = xmlContent.CreateNavigator();

            XPathExpression xPath;

            // Parse parameters in XPath: each {name}, with the quotes around it if any, becomes the
            // variable $name that holds the request's value, so a value is never read as XPath.
            if (this.XPath.IndexOf('{') >= 0)
            {
                // Example: "//Item[@id='{Id}']" becomes "//Item[@id=$Id]". In the replacement,
                // "$$" is a literal '$' and "$2" is the captured name. The \1 backreference
                // removes a quote only when the same quote closes the placeholder.
                xPath = XPathExpression.Compile(Regex.Replace(XPath, @"(['""]?)\{([^}]*)\}\1", "$$$2"));
                // The context must be set before Select, or the $name variables in the compiled
                // expression cannot be resolved.
                xPath.SetContext(new ParameterContext(context));
            }
            else
                xPath = XPathExpression.Compile(XPath);

            XPathNodeIterator iterator = navigator.Select( xPath );


            StringBuilder xml = new StringBuilder();
            // Matched nodes are joined inside one Result element. With no matches, the output is
            // an empty Result.
            xml.Append( "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Result>");
            
            while( iterator.MoveNext())
            {
                xml.Append( iterator.Current.OuterXml);
            }

            xml.Append("</Result>");

            // Raw mode sends only the XML text, with no header, detail, parameters or footer.
            if ((writeRaw))
            {
                generator.WriteRaw(xml.ToString());
            }
            else
            {
                // Otherwise the whole XML string is wrapped as a single cell (table "Table",
                // column "XML", one row), so the generator can treat it like a query result.
                DataSet results = new DataSet();

                DataTable table = results.Tables.Add("Table");
                table.Columns.Add("XML");

                DataRow row = table.NewRow();
                row["XML"] = xml.ToString();
                table.Rows.Add(row);


                generator.WriteHeader(true);

                try
                {
                    generator.WriteDetail(results);

                    generator.WriteParameters();
                }
                catch (Exception e)
                {
                    generator.WriteException(e);
                }
                finally
                {
                    generator.WriteFooter(true);
                }
            }


        }

        #endregion Public Methods

        /// <summary>
        /// Gives the XPath's variables the request's parameters: $Id is the value of Id, as text.
        /// </summary>
        private class ParameterContext : XsltContext
        {
            private IBriteZaContext context;

            public ParameterContext(IBriteZaContext context)
            {
                this.context = context;
            }

            public override IXsltContextVariable ResolveVariable(string prefix, string name)
            {
                // The prefix is ignored. A name missing from the execution collection resolves to
                // an empty string, so the comparison simply matches nothing.
                return new ParameterVariable((string)context.Parameters.ExecutionCollection[name] ?? "");
            }

            public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
            {
                return null;
            }

            public override bool PreserveWhitespace(XPathNavigator node)
            {
                return true;
            }

            public override int CompareDocument(string baseUri, string nextbaseUri)
            {
                return 0;
            }

            public override bool Whitespace
            {
                get { return true; }
            }
        }

        private class ParameterVariable : IXsltContextVariable
        {
            private string value;

            public ParameterVariable(string value)
            {
                this.value = value;
            }

            public object Evaluate(XsltContext xsltContext)
            {
                return value;
            }

            public bool IsLocal
            {
                get { return false; }
            }

            public bool IsParam
            {
                get { return false; }
            }

            public XPathResultType VariableType
            {
                get { return XPathResultType.String; }
            }
        }

    }
}
