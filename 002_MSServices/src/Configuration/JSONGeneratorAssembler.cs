/*
 * Turns a JSONGeneratorData configuration element into a JSONGenerator when Enterprise Library
 * builds an IGenerator.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services.Configuration;
using MS.Services.Generators;

namespace MS.Services.Configuration
{
	public class JSONGeneratorAssembler : IAssembler<IGenerator, GeneratorData>		
	{
		#region IAssembler Members

		public IGenerator Assemble(Microsoft.Practices.ObjectBuilder2.IBuilderContext context, GeneratorData objectConfiguration, 
			Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource, 
			ConfigurationReflectionCache reflectionCache)
		{
			// JSONGeneratorData names this assembler, so any other GeneratorData subtype here
			// throws InvalidCastException.
			JSONGeneratorData data = (JSONGeneratorData)objectConfiguration;
			return new JSONGenerator(data);
		}
		#endregion
	}
}
