using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Configuration;
using System;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Configuration data for <see cref="DefinitionGenerators.XSLTDefinitionGenerator"/>.
    /// </summary>
    [Assembler(typeof(XSLTDefinitionGeneratorAssembler))]
    public class XSLTDefinitionGeneratorData : DefinitionGeneratorData
    {
        /// <summary>
        /// Both mimeType and description are required, so XSLT definitions must declare them in
        /// configuration.
        /// </summary>
        const string mimeTypeProperty = "mimeType";
        const string xsltNameProperty = "xsltName";
        const string descProperty = "description";

        /// <summary>
        /// XSLTDefinitionGeneratorData constructor
        /// </summary>
        public XSLTDefinitionGeneratorData()
        {
        }

        /// <summary>
        /// XSLTDefinitionGeneratorData constructor
        /// </summary>
        /// <param name="name">Name</param>
        public XSLTDefinitionGeneratorData(string name)
            : base(name, typeof(DefinitionGenerators.XSLTDefinitionGenerator))
        {
        }

        /// <summary>
        /// The generator mime-Type 
        /// </summary>
        [ConfigurationProperty(mimeTypeProperty, IsRequired = true)]
        public override string MimeType 
        {
            get { return (string)this[mimeTypeProperty]; }
            set { this[mimeTypeProperty] = value; }
        }

        /// <summary>
        /// The XML file with the XSLT commands
        /// </summary>
        [ConfigurationProperty(xsltNameProperty, IsRequired = true)]
        public string XsltName
        {
            get { return (string)this[xsltNameProperty]; }
            set { this[xsltNameProperty] = value; }
        }

        /// <summary>
        /// Information of the configuration
        /// </summary>
        [ConfigurationProperty(descProperty, IsRequired = true)]
        public override string Description
        {
            get { return (string)this[descProperty]; }
            set { this[descProperty] = value; }
        }
    }

    /// <summary>
    /// Assembler for generating <see cref="DefinitionGenerators.XSLTDefinitionGenerator"/> objects.
    /// </summary>
    public class XSLTDefinitionGeneratorAssembler : IAssembler<IDefinitionGenerator, DefinitionGeneratorData>
    {
        /// <summary>
        /// Assemble XSLTDefinitionGenerator
        /// </summary>
        /// <param name="context"><see cref="IBuilderContext"/> to be used.</param>
        /// <param name="objectConfiguration">Generator data.</param>
        /// <param name="configurationSource">The <see cref="IConfigurationSource"/> from can get data.</param>
        /// <param name="reflectionCache">The reflection cache for object creation.</param>
        /// <returns></returns>
        public IDefinitionGenerator Assemble(IBuilderContext context, DefinitionGeneratorData objectConfiguration,
                                     IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws if the assembler receives any other definition data type.
            XSLTDefinitionGeneratorData generatorData = (XSLTDefinitionGeneratorData)objectConfiguration;
            return new DefinitionGenerators.XSLTDefinitionGenerator(generatorData);
        }
    }
}
