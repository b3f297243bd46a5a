/*
 * Turns a JSDLDefinitionGeneratorData configuration element into a JSDLDefinitionGenerator during
 * Enterprise Library object building.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services.Configuration;
using MS.Services.DefinitionGenerators;

namespace MS.Services.Configuration
{
	public class JSDLDefinitionGeneratorAssembler : IAssembler<IDefinitionGenerator, DefinitionGeneratorData>		
	{
		#region IAssembler Members

		public IDefinitionGenerator Assemble(Microsoft.Practices.ObjectBuilder2.IBuilderContext context, DefinitionGeneratorData objectConfiguration, 
			Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource, 
			ConfigurationReflectionCache reflectionCache)
		{
			// The data class names this assembler in its Assembler attribute, so a different
			// DefinitionGeneratorData subtype here throws InvalidCastException.
			JSDLDefinitionGeneratorData data = (JSDLDefinitionGeneratorData)objectConfiguration;
			return new JSDLDefinitionGenerator(data);
		}
		#endregion
	}
}
