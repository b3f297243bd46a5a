/*
 * Builds the design tree from loaded BriteZaSettings, mirroring BriteZaSettingsBuilder. Build
 * creates the root node, then one ServiceProviderNode per service, with atoms placed under
 * category nodes and an optional definition generators node. Next it adds a single ShieldsNode
 * holding a node for each shield, and finally points the root's DefaultServiceProvider at the
 * service whose name matches DefaultServiceName. Nodes for shields, executors and definition
 * generators are chosen by NodeCreationService from the data object's runtime type.
 * defaultServiceNode is set while services are created and read at the end of Build, so services
 * must be created first.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Turns loaded BriteZaSettings into the design tree: services with their atoms and
    /// generators, then a shared shields node.
    /// </summary>
    public class BriteZaSettingsNodeBuilder : NodeBuilder
    {
        BriteZaSettings briteZaSettings;
        /// <summary>
        /// Set by CreateServiceProviderNode when a service's name equals DefaultServiceName. It
        /// stays null when no service matches.
        /// </summary>
        ServiceProviderNode defaultServiceNode;

        public BriteZaSettingsNodeBuilder(IServiceProvider serviceProvider, BriteZaSettings briteZaSettings)
            : base(serviceProvider)
        {
            this.briteZaSettings = briteZaSettings;
        }

        public BriteZaSettingsNode Build()
        {
            BriteZaSettingsNode node = new BriteZaSettingsNode(briteZaSettings);

            foreach (ServiceProviderData serviceData in briteZaSettings.Services)
            {
                CreateServiceProviderNode(node, serviceData);
            }

            // The shields node is created on the first shield only, so settings with no shields
            // get no empty ShieldsNode.
            ShieldsNode shieldsNode = null;

            foreach (MS.Services.Configuration.Shields.ShieldData shield in briteZaSettings.Shields)
            {
                if (shieldsNode == null)
                {
                    shieldsNode = new ShieldsNode();
                    node.AddNode(shieldsNode);
                }

                if (shieldsNode != null)
                {
                    CreateShieldNode(shieldsNode, shield);
                }
            }

            // When no service name matched, DefaultServiceProvider is left as the
            // BriteZaSettingsNode constructor set it.
            if (null != defaultServiceNode)
            {
                node.DefaultServiceProvider = defaultServiceNode;
            }

            return node;
        }

        public ConfigurationNode CreateShieldNode(
            ConfigurationNode node,
            MS.Services.Configuration.Shields.ShieldData data)
        {
            // The node class is looked up from the data's runtime type. When none is registered,
            // the result is null, the shield is not added, and null is returned to the caller.
            ConfigurationNode shieldNode = NodeCreationService.CreateNodeByDataType(data.GetType(), new object[] { data });

            if (shieldNode != null)
            {
                // The parameters node is made lazily, so a shield with no parameters has no
                // ShieldParametersNode child. When it exists, it is the first child added to the
                // shield node.
                ShieldParametersNode parametersNode = null;

                foreach (ShieldParameterData parameter in data.Parameters)
                {
                    if (parametersNode == null)
                    {
                        parametersNode = new ShieldParametersNode();
                        shieldNode.AddNode(parametersNode);
                    }

                    if (parametersNode != null)
                    {
                        CreateShieldParameterNode(parametersNode, parameter);
                    }
                }

                node.AddNode(shieldNode);
            }

            return shieldNode;
        }

        private void CreateShieldParameterNode(ConfigurationNode node, ShieldParameterData data)
        {
            ShieldParameterNode shieldParameterNode = new ShieldParameterNode(data);
            node.AddNode(shieldParameterNode);
        }

        private void CreateServiceProviderNode(ConfigurationNode node, ServiceProviderData data)
        {
            ServiceProviderNode serviceNode = new ServiceProviderNode(data);

            // Matching is by name. If several services share the default name, the last one
            // created wins.
            if (serviceNode.Name == briteZaSettings.DefaultServiceName)
            {
                defaultServiceNode = serviceNode;
            }

            foreach (AtomData atomData in data.Atoms)
            {
                CreateAtomNode(serviceNode, atomData);
            }

            // The DefinitionGeneratorsNode is added only when there is at least one definition
            // generator. It may still end up empty if no node types are registered.
            if (data.DefinitionGenerators.Count > 0)
            {
                ConfigurationNode definitionGeneratorsNode = new DefinitionGeneratorsNode();

                foreach (DefinitionGeneratorData definitionGeneratorData in data.DefinitionGenerators)
                {
                    ConfigurationNode definitionGeneratorNode = NodeCreationService.CreateNodeByDataType(definitionGeneratorData.GetType(), new object[] { definitionGeneratorData });

                    // A type with no registered node is skipped, as for executors.
                    if (definitionGeneratorNode != null)
                    {
                        definitionGeneratorsNode.AddNode(definitionGeneratorNode);
                    }
                }

                serviceNode.AddNode(definitionGeneratorsNode);
            }

            node.AddNode(serviceNode);
        }
        
        /// <summary>
        /// Builds the atom's node with its parameters, executor, caching, generators and shield
        /// links. It then hangs the atom under the category node for its path, creating category
        /// nodes as needed.
        /// </summary>
        public AtomNode CreateAtomNode(ServiceProviderNode serviceProviderNode, AtomData atomData)
        {
            AtomNode atomNode = new AtomNode(atomData);
            Helper.AddParametersNode(atomNode, atomData);

            // An executor node is added only when ExecutorName is set. The node type follows the
            // runtime type of atomData.ExecutorData.
            if (!String.IsNullOrEmpty(atomData.ExecutorName))
            {
                ExecutorData executorData = atomData.ExecutorData;
                ConfigurationNode executorNode = NodeCreationService.CreateNodeByDataType(executorData.GetType(), new object[] { executorData });

                if (executorNode != null)
                {
                    atomNode.AddNode(executorNode);
                }
            }

            if (atomData.CachingData != null && !atomData.CachingData.IsEmpty())
            {
                atomNode.AddNode(new AtomCachingNode(atomData.CachingData));
            }

            Helper.AddGeneratorsNode(atomNode, atomData);
            Helper.AddShieldLinksNode(atomNode, atomData);

            // The category path is turned into category nodes under the service. The atom is added
            // to the node returned, not directly to the service.
            ConfigurationNode categoryNode = Helper.CreateCategoryNodes(serviceProviderNode, atomData.Category);
            categoryNode.AddNode(atomNode);

            return atomNode;
        }
    }
}
