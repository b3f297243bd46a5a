using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using System.Collections.Generic;

namespace MS.Services.Configuration
{

    /// <summary>
    /// Configuration data for WebServiceGenerator.
    /// </summary>
    [Assembler(typeof(WebServiceGeneratorAssembler))]
    public class WebServiceGeneratorData : GeneratorData, IMSComparable
    {
        /// <summary>
        /// The attribute is optional and defaults to DiffGram when it is absent from the file.
        /// </summary>
        private const string dataSetTypeProperty = "dataSetType";

        /// <summary>
        /// WebServiceGeneratorData constructor
        /// </summary>
        public WebServiceGeneratorData()
        {
        }

        /// <summary>
        /// WebServiceGeneratorData constructor
        /// </summary>
        /// <param name="name">Name</param>
        public WebServiceGeneratorData(string name)
            : base(name, typeof(Generators.WebServiceGenerator))
        {
        }

        /// <summary>
        /// The extension
        /// </summary>
        public override string Extension { get { return "WS"; } set { } }
        /// <summary>
        /// mime-Type 
        /// </summary>
        public override string MimeType { get { return "text/xml"; } set { } }

        /// <summary>
        /// Output dataset type - either diffgram xml or XML schema.
        /// </summary>
        [ConfigurationProperty(dataSetTypeProperty, IsRequired = false, DefaultValue = WebServiceDataSetType.DiffGram)]
        public WebServiceDataSetType DataSetType
        {
            get { return (WebServiceDataSetType)this[dataSetTypeProperty]; }
            set { this[dataSetTypeProperty] = value; }
        }

        /// <summary>
        /// Given an WebServiceGenerator compare with itz
        /// </summary>
        /// <param name="data">WebServiceGenerator to compare with</param>
        /// <param name="fields">fields nomenclature stack</param>
        /// <returns>List of <see cref="MSCompareItem" /></returns>
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> result = new List<MSCompareItem>();
            WebServiceGeneratorData newData = data as WebServiceGeneratorData;
            // The cast is unchecked, so data of any other type gives a null newData and a
            // NullReferenceException.
            if (this.DataSetType != newData.DataSetType)
            {
                // The field name is pushed only while the item is built, so the shared stack is
                // unchanged after Compare.
                fields.Push(dataSetTypeProperty);
                result.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info, fields, newData.DataSetType.ToString(), this.DataSetType.ToString()));
                fields.Pop();
            }
            return result;
        }
    }

    /// <summary>
    /// Assembler for generating <see cref="WebServiceGenerator"/> objects.
    /// </summary>
    public class WebServiceGeneratorAssembler : IAssembler<IGenerator, GeneratorData>
    {
        /// <summary>
        /// Assemble WebServiceGenerator
        /// </summary>
        /// <param name="context"><see cref="IBuilderContext"/> to be used.</param>
        /// <param name="objectConfiguration">Generator data.</param>
        /// <param name="configurationSource">The <see cref="IConfigurationSource"/> from can get data.</param>
        /// <param name="reflectionCache">The reflection cache for object creation.</param>
        /// <returns></returns>
        public IGenerator Assemble(IBuilderContext context, GeneratorData objectConfiguration,
                                     IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            WebServiceGeneratorData generatorData = (WebServiceGeneratorData)objectConfiguration;
            return new Generators.WebServiceGenerator(generatorData);
        }
    }
}
