using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration.Shields;
using EntLibrary = Microsoft.Practices.EnterpriseLibrary;
using MS.Services.Configuration;
using MS.Services.Properties;
using System.Configuration;

namespace MS.Services
{
    /// <summary>
    /// This class acts as a configuration view for the BriteZaConfiguration
    /// configuration section.
    /// </summary>
    public class BriteZaConfigurationView
    {
        private IConfigurationSource configurationSource;

        public BriteZaConfigurationView(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        /// <summary>
        /// Retrieves the definition settings from the configuration file
        /// and returns them to the caller.
        /// </summary>
        public BriteZaSettings BriteZaSettings
        {
            get
            {
                // The section is fetched again on every access, which can give null when the
                // source has no BriteZaConfiguration section.
                return (BriteZaSettings)configurationSource.GetSection(BriteZaSettings.SectionName);
            }
        }

        /// <summary>
        /// Throws a configuration error instead of returning null when the atom has no generator
        /// with that name.
        /// </summary>
        public GeneratorData GetGeneratorDataForAtom(AtomData atom, string generatorName)
        {
            if (!atom.Generators.Contains(generatorName))
                throw new ConfigurationErrorsException(string.Format(Resources.CannotInstantiateGenerator, atom.Name, generatorName));

            return atom.Generators.Get(generatorName);
        }

        /// <summary>
        /// Resolves the service and then the atom, throwing a configuration error naming whichever
        /// one is missing. If the section itself is absent, the Services access throws first.
        /// </summary>
        public ExecutorData GetExecutorDataForAtom(string serviceName, string atomName)
        {
            ServiceProviderData serviceData = BriteZaSettings.Services.Get(serviceName);
            if (serviceData == null)
                throw new ConfigurationErrorsException(string.Format(Resources.CannotInstantiateService, serviceName));

            if (!serviceData.Atoms.Contains(atomName))
                throw new ConfigurationErrorsException(string.Format(Resources.CannotInstantiateAtom, atomName, serviceName));

            return GetExecutorDataForAtom(serviceData.Atoms.Get(atomName));
        }

        public ExecutorData GetExecutorDataForAtom(AtomData atom)
        {
            ExecutorData executorData = atom.ExecutorData;
            // An atom with no executor configured is a configuration error, so callers never get
            // null back from this method.
            if (executorData == null)
                throw new ConfigurationErrorsException(string.Format(Resources.CannotInstantiateExecutor, atom.Name));

            return executorData;
        }
    }
}
