/*
 * Validate loads the document through GetDocument, which reads it from the named cache manager
 * and, on a miss, parses XmlUrl and stores it with an absolute expiration. It then walks the nodes
 * selected by XPath and returns true at the first whose string value equals the input. A load or
 * XPath failure becomes a ValidatorExecutionException and no match becomes a ParameterException,
 * so the method never returns false. No client script is produced, and the help HTML shows the
 * validator name and XPath.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Validators
{
    /// <summary>
    /// Accepts a value only when it equals one of the nodes that the XPath selects in an XML
    /// document; the document is kept in the cache for Expires minutes.
    /// </summary>
    [ConfigurationElementType(typeof(XMLValidatorData))]
    public class XMLValidator : BaseValidator
    {
        private XMLValidatorData data;

        public XMLValidator(ValidatorData validatorData)
        {
            data = validatorData as XMLValidatorData;
        }

        private XPathDocument GetDocument(string cacheName)
        {
            ICacheManager cache = CacheFactory.GetCacheManager(cacheName);
            // The key holds only the URL, so validators that read the same XmlUrl through one
            // cache manager share a single parsed document.
            string cacheKey = string.Format("XMLValidator:{0}", data.XmlUrl);
            XPathDocument document = cache[cacheKey] as XPathDocument;
            if (document == null)
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Ignore skips a DOCTYPE instead of throwing, as the default Prohibit setting
                // would.
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(data.XmlUrl, settings))
                {
                    document = new XPathDocument(reader);
                }
                // AbsoluteTime counts from the add, not from the last read: with Expires of 10,
                // the file is read again on the first call after ten minutes.
                cache.Add(cacheKey, document, CacheItemPriority.Normal, null, new AbsoluteTime(TimeSpan.FromMinutes(data.Expires)));
            }
            return document;
        }

        public override bool Validate(ParameterData parameterData, string value, string serviceName, string atomName, string cacheName)
        {
            XPathNodeIterator iterator;
            try
            {
                iterator = GetDocument(cacheName).CreateNavigator().Select(data.XPath);
            }
            catch (Exception ex)
            {
                throw new ValidatorExecutionException(atomName, parameterData.Name, data.Name, ex);
            }

            // The comparison is ordinal and case-sensitive against the node's full text.
            while (iterator.MoveNext())
                if (iterator.Current.Value == value)
                    return true;

            throw new ParameterException(parameterData.Name, String.Format(Properties.Resources.ParameterNotInList, value == null ? "" : value), null);
        }

        /// <summary>
        /// The document is read on the server only, so no client code is emitted.
        /// </summary>
        public override string GetClientSyncCode(ParameterData parameterData)
        {
            return "";
        }

        public override string GetClientAsyncCode(ParameterData parameterData)
        {
            return "";
        }

        public override string GetHelpHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>Name: </b>");
            sb.Append(data.Name);
            sb.Append(" -&gt; XML Validator: ");
            sb.Append(data.XPath);
            sb.Append("<br>");
            return sb.ToString();
        }
    }
}
