using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using System.Collections.Generic;
using MS.Services.Generators.XMLRPCClasses;

namespace MS.Services.Configuration
{

    /// <summary>
    /// Configuration data for XMLRPCGenerator.
    /// </summary>
    [Assembler(typeof(XMLRPCGeneratorAssembler))]
    public class XMLRPCGeneratorData : GeneratorData, IMSComparable
    {
        /// <summary>
        /// These names are the attribute keys used in the configuration file; renaming one breaks
        /// existing configuration files.
        /// </summary>
        const string indentationProperty = "indentation";
        const string intTypeStringProperty = "intType";

        /// <summary>
        /// XMLRPCGeneratorData constructor
        /// </summary>
        public XMLRPCGeneratorData()
        {
        }

        /// <summary>
        /// XMLRPCGeneratorData constructor
        /// </summary>
        /// <param name="name">Name</param>
        public XMLRPCGeneratorData(string name)
            : base(name, typeof(Generators.XMLRPCGenerator))
        {
        }

        /// <summary>
        /// The extension
        /// </summary>
        public override string Extension { get { return "XMLRPC"; } set { } }
        /// <summary>
        /// mime-Type 
        /// </summary>
        public override string MimeType { get { return "text/xml"; } set { } }

        /// <summary>
        /// There is a Automatic Carriage return at the end of each element
        /// </summary>
        [ConfigurationProperty(indentationProperty, IsRequired = true)]
        public bool Indentation
        {
            // The property is required, so a file without it fails to load rather than defaulting
            // to false.
            get { return (bool)this[indentationProperty]; }
            set { this[indentationProperty] = value; }
        }
        /// <summary>
        /// <remarks> This is the integer type generation property and is used by XMLRPCGeneratorAssembler </remarks>
        /// </summary>
        [ConfigurationProperty(intTypeStringProperty, IsRequired = true)]
        public XMLRPCIntType IntTypeString
        {
            get { return (XMLRPCIntType)this[intTypeStringProperty]; }
            set { this[intTypeStringProperty] = value; }
        }

        /// <summary>
        /// Given an XMLRPCGenerator compare with itz
        /// </summary>
        /// <param name="data">XMLRPCGenerator to compare with</param>
        /// <param name="fields">fields nomenclature stack</param>
        /// <returns>List of <see cref="MSCompareItem" /></returns>
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // No differences are ever reported, so changes to Indentation or IntTypeString are not
            // reported by Compare.
            return new List<MSCompareItem>();
        }
    }

    /// <summary>
    /// Assembler for generating <see cref="XMLRPCGenerator"/> objects.
    /// </summary>
    public class XMLRPCGeneratorAssembler : IAssembler<IGenerator, GeneratorData>
    {
        /// <summary>
        /// Assemble XMLRPCGenerator
        /// </summary>
        /// <param name="context"><see cref="IBuilderContext"/> to be used.</param>
        /// <param name="objectConfiguration">Generator data.</param>
        /// <param name="configurationSource">The <see cref="IConfigurationSource"/> from can get data.</param>
        /// <param name="reflectionCache">The reflection cache for object creation.</param>
        /// <returns></returns>
        public IGenerator Assemble(IBuilderContext context, GeneratorData objectConfiguration,
                                     IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws if the data is not XMLRPCGeneratorData.
            XMLRPCGeneratorData generatorData = (XMLRPCGeneratorData)objectConfiguration;
            return new Generators.XMLRPCGenerator(generatorData);
        }
    }
}
