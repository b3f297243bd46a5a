/*
 * Holds the configuration for a validator defined by an XML source URL, an XPath expression and an
 * integer expiry. The assembler named in AssemblerAttribute builds an XMLValidator from it.
 * Compare reports each changed setting as a warning after the base class's differences, using the
 * shared field-name stack as the path to the setting.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using MS.Services.Validators;

namespace MS.Services.Configuration{
	// XMLValidatorData derived from the ValidatorData class
    [AssemblerAttribute(typeof(XMLValidatorAssembler))]
    public class XMLValidatorData : ValidatorData, IMSComparable
	{
		// Constants for property names retrieved by indexer
		private const string urlProperty = "url";
		private const string xPathProperty = "xPath";
        /// <summary>
        /// The stored attribute name is expires, not the name of the C# constant.
        /// </summary>
        private const string dataExpiresProperty = "expires";

		// Default constructor needed for deserialization.
		public XMLValidatorData() { }

		// Create an instance of XMLValidatorData. The concrete type to create
		// is provided by the Assembler attribute.
        public XMLValidatorData(string name)
			: base(name, typeof(XMLValidator))
		{ }

		// Surface url as a configurationProperty.
		[ConfigurationProperty(urlProperty, IsRequired=true)]
		public string XmlUrl {
			get { return (string)this[urlProperty];} 
			set { this[urlProperty] = value; }
		}

		// Surface xPath as a configurationProperty.
		[ConfigurationProperty(xPathProperty, IsRequired=true)]
		public string XPath {
			get { return (string)this[xPathProperty]; } 
			set { this[xPathProperty] = value; }
		}
		
		[ConfigurationProperty(dataExpiresProperty, IsRequired=true)]
		public int Expires {
			// The configuration system converts the attribute text to int from the property's
			// type, so a non-numeric value fails when the element is loaded.
			get { return (int)this[dataExpiresProperty]; } 
			set { this[dataExpiresProperty] = value; }
		}

        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> result = base.Compare(data, fields);
            // data must be an XMLValidatorData; otherwise newData is null and reading XmlUrl
            // throws NullReferenceException.
            XMLValidatorData newData = data as XMLValidatorData;
            // Compared by ordinal string equality, so URLs that differ only in letter case or by a
            // trailing slash count as changed.
            if (this.XmlUrl != newData.XmlUrl)
            {
                fields.Push(XMLValidatorData.urlProperty);
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.XmlUrl, this.XmlUrl));
                fields.Pop();
            }
            if (this.XPath != newData.XPath)
            {
                fields.Push(XMLValidatorData.xPathProperty);
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.XPath, this.XPath));
                fields.Pop();
            }
            if (this.Expires != newData.Expires)
            {
                fields.Push(XMLValidatorData.dataExpiresProperty);
                // The integers become strings for the item, other object's value first. For
                // example, this object holding 60 and the other holding 120 gives "120" then "60".
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.Expires.ToString(), this.Expires.ToString()));
                fields.Pop();
            }

            return result;
        }
    }

    public class XMLValidatorAssembler : IAssembler<IValidator, ValidatorData>
    {
        public IValidator Assemble(IBuilderContext context, ValidatorData objectConfiguration, IConfigurationSource configurationSource,
            ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws InvalidCastException for any other ValidatorData subtype.
            XMLValidatorData data = (XMLValidatorData)objectConfiguration;
            return new XMLValidator(data);
        }
    }
}
