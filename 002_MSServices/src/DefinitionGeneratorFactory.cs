/*
 * Creates the definition generator named in a service's configuration. It looks up the named
 * element in the service's DefinitionGenerators and creates the configured Type through
 * reflection, passing the element as the only constructor argument. It then gives the new
 * generator the whole service configuration.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services
{
    /// <summary>
    /// Pode instanciar um DefinitionGenerator
    /// </summary>
    public class DefinitionGeneratorFactory
    {
        /// <summary>
        /// Cria objeto DefinitionGenerator especificado
        /// </summary>
        /// <param name="serviceProviderData">Service Data</param>
        /// <param name="definitionGeneratorName">Nome do gerador de definição a criar</param>
        /// <returns>IDefinitionGenerator</returns>
        public static IDefinitionGenerator CreateDefinitionGenerator(MS.Services.Configuration.ServiceProviderData serviceProviderData, string definitionGeneratorName)
        {
            // A null service is reported as not found, with an empty service name.
            if (serviceProviderData == null)
                throw new ServiceNotFoundException("", null);

            // An empty name and a name missing from the collection raise the same exception, so
            // the lookup below runs only for a configured name.
            if (string.IsNullOrEmpty(definitionGeneratorName)
                || !serviceProviderData.DefinitionGenerators.Contains(definitionGeneratorName))
                throw new DefinitionGeneratorNotFoundException( serviceProviderData.Name, definitionGeneratorName, null);

            // Get definition generator data object
            DefinitionGeneratorData definitionGeneratorData = serviceProviderData.DefinitionGenerators.Get(definitionGeneratorName);

            // Create Instance
            IDefinitionGenerator definitionGenerator = Activator.CreateInstance(definitionGeneratorData.Type,
                        new object[] { definitionGeneratorData }) as IDefinitionGenerator;

            // The as cast yields null when the configured type does not implement
            // IDefinitionGenerator. That case is reported as if the generator were missing.
            if (definitionGenerator == null)
                throw new DefinitionGeneratorNotFoundException(serviceProviderData.Name, definitionGeneratorName, null);

            // Set ServiceConfiguration do gerador de definições
            definitionGenerator.ServiceProviderData = serviceProviderData;

            return definitionGenerator;
        }





    }


}
