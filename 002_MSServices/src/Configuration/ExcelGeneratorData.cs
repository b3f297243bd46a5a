using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using System.Collections.Generic;

namespace MS.Services.Configuration
{

    /// <summary>
    /// Configuration data for ExcelGenerator.
    /// </summary>
    [Assembler(typeof(ExcelGeneratorAssembler))]
    public class ExcelGeneratorData : GeneratorData, IMSComparable
    {
        /// <summary>
        /// ExcelGeneratorData constructor
        /// </summary>
        public ExcelGeneratorData()
        {
        }

        /// <summary>
        /// ExcelGeneratorData constructor
        /// </summary>
        /// <param name="name">Name</param>
        public ExcelGeneratorData(string name)
            : base(name, typeof(Generators.ExcelGenerator))
        {
        }

        /// <summary>
        /// The extension
        /// </summary>
        public override string Extension { get { return "XLS"; } set { } }

        /// <summary>
        /// mime-Type 
        /// </summary>
        public override string MimeType { get { return "application/vnd.ms-excel"; } set { } }

        /// <summary>
        /// Given an XLSGenerator compare with itz
        /// </summary>
        /// <param name="data">XLSGenerator to compare with</param>
        /// <param name="fields">fields nomenclature stack</param>
        /// <returns>List of <see cref="MSCompareItem" /></returns>
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // No generator-specific settings are compared, so only the base fields are checked.
            return base.Compare(data, fields);
        }
    }

    /// <summary>
    /// Assembler for generating <see cref="ExcelGenerator"/> objects.
    /// </summary>
    public class ExcelGeneratorAssembler : IAssembler<IGenerator, GeneratorData>
    {
        /// <summary>
        /// Assemble ExcelGenerator
        /// </summary>
        /// <param name="context"><see cref="IBuilderContext"/> to be used.</param>
        /// <param name="objectConfiguration">Generator data.</param>
        /// <param name="configurationSource">The <see cref="IConfigurationSource"/> from can get data.</param>
        /// <param name="reflectionCache">The reflection cache for object creation.</param>
        /// <returns></returns>
        public IGenerator Assemble(IBuilderContext context, GeneratorData objectConfiguration,
                                     IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws if the assembler is bound to data of any other type.
            ExcelGeneratorData generatorData = (ExcelGeneratorData)objectConfiguration;
            return new Generators.ExcelGenerator(generatorData);
        }
    }
}
