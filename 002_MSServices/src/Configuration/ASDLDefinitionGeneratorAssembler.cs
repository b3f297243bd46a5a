/*
 * Enterprise Library assembler that the object builder uses to turn ASDLDefinitionGeneratorData
 * configuration into an ASDLDefinitionGenerator. It is linked to that data class by the class's
 * Assembler attribute.
 */
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.DefinitionGenerators;

namespace MS.Services.Configuration{
    public class ASDLDefinitionGeneratorAssembler : IAssembler<IDefinitionGenerator, DefinitionGeneratorData>
    {
        #region IAssembler<IDefinitionGenerator,DefinitionGeneratorData> Members

        public IDefinitionGenerator Assemble(IBuilderContext context, DefinitionGeneratorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws InvalidCastException if any other DefinitionGeneratorData subtype
            // reaches this assembler. The context, configuration source and reflection cache are
            // not used.
            ASDLDefinitionGeneratorData config = (ASDLDefinitionGeneratorData)objectConfiguration;
            return new ASDLDefinitionGenerator(config);
        }

        #endregion
    }
}
