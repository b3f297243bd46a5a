/*
 * Configuration element for the REST generator. AssemblerAttribute links it to
 * RESTGeneratorAssembler, which the Enterprise Library object builder calls to turn the element
 * into a RESTGenerator. Extension and MimeType are fixed values rather than stored settings, while
 * the description URL and the XSLT manager name are read from configuration. Compare reports a
 * difference in either stored setting as an Info-level change item, and pushes the property name
 * onto the caller's path stack only while that item is built.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Generators;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Configuração para o RESTGenerator
    /// </summary>
    [AssemblerAttribute(typeof(RESTGeneratorAssembler))]
    public class RESTGeneratorData : GeneratorData, IMSComparable
    {
        #region Public Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public RESTGeneratorData(){}

        /// <summary>
        /// Constructor for generator with empty configuration by default
        /// </summary>
        /// <param name="name"></param>
        public RESTGeneratorData(string name)
            : base(name, typeof(RESTGenerator))
        { }


        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Extensao
        /// </summary>
        public override string Extension
        {
            // Returns the literal "REST" and never reads configuration.
            get
            {
                return "REST";
            }
            // The setter discards the value, so assigning Extension has no effect.
            set
            {

            }
        }

        /// <summary>
        /// Mime Type
        /// </summary>
        public override string MimeType
        {
            get
            {
                return "text/xml";
            }
            // Discards the value, so MimeType stays "text/xml".
            set { }

        }

        /// <summary>
        /// Key of the required attribute. The same string is pushed as the node name when this
        /// setting differs.
        /// </summary>
        private const string descUrlProperty = "descUrl";

        /// <summary>
        /// Descrição do serviço Web descrito em WSDL 
        /// </summary>
        [ConfigurationPropertyAttribute(descUrlProperty, IsRequired = true)]
        public string DescriptionUrl
        {
            get
            {
                return (string)base[descUrlProperty];
            }
            set
            {
                base[descUrlProperty] = value;
            }

        }

        /// <summary>
        /// Nome do gerenciador de XSLT
        /// </summary>
        private const string xsltManagerNameProperty = "xsltManagerName";

        /// <summary>
        /// Name of the XSLT Manager
        /// </summary>
        [ConfigurationPropertyAttribute(xsltManagerNameProperty, IsRequired = false)]
        public string XsltManagerName
        {
            get
            {
                return (string)base[xsltManagerNameProperty];
            }
            set
            {
                base[xsltManagerNameProperty] = value;
            }

        }

        #endregion Public Properties

        #region IMSComparable

        /// <summary>
        /// Compares this element with data, which is expected to be another RESTGeneratorData.
        /// Returns one item per differing setting, or an empty list when both match. The string !=
        /// test is ordinal, so a difference in letter case counts as a change.
        /// </summary>
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> list = new List<MSCompareItem>();

            RESTGeneratorData newData = data as RESTGeneratorData;

            if (DescriptionUrl != newData.DescriptionUrl)
            {
                // The Push and Pop bracket the item, so the caller's stack is the same on return.
                // The item has already copied the path by the time Pop runs.
                fields.Push(descUrlProperty);
                list.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info, fields, newData.DescriptionUrl.ToString(), DescriptionUrl.ToString()));
                fields.Pop();
            }


            if (XsltManagerName != newData.XsltManagerName)
            {
                fields.Push(xsltManagerNameProperty);
                list.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info, fields, newData.XsltManagerName, XsltManagerName));
                fields.Pop();
            }

            return list;
        }

        #endregion IMSComparable



    }

    /// <summary>
    /// Builds the generator from its configuration element. The cast expects a RESTGeneratorData,
    /// and an element of any other type throws InvalidCastException.
    /// </summary>
    public class RESTGeneratorAssembler : IAssembler<IGenerator, GeneratorData>
    {

        public IGenerator Assemble(IBuilderContext context, GeneratorData objectConfiguration,
                                               IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            RESTGeneratorData genConfigData = (RESTGeneratorData)objectConfiguration;

            return new RESTGenerator(genConfigData);
        }
    }
}
