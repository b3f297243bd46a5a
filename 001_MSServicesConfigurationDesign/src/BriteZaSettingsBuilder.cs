/*
 * Converts a design-time BriteZaSettingsNode tree into a BriteZaSettings object that can be saved.
 * Build copies the root node's own fields. It then walks each ServiceProviderNode and each
 * ShieldNode found under the root. For each one it asks the node for its data object and fills
 * that object's child collections from nodes found beneath it. Services carry atoms, and atoms
 * carry parameters with validators, caching data, generators, an executor and shield links. All
 * steps share the hierarchy looked up at construction and the one settings object created there,
 * so every call to Build adds into the same collections.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using MS.Services.Configuration.Shields;

namespace MS.Services.Configuration.Design
{
    /// <summary>
    /// Reverses BriteZaSettingsNodeBuilder: walks the design tree and produces a new
    /// BriteZaSettings for saving.
    /// </summary>
    public class BriteZaSettingsBuilder
    {
        /// <summary>
        /// Root of the design tree being read. When it is null, Build returns the empty settings
        /// unchanged.
        /// </summary>
        private BriteZaSettingsNode briteZaSettingsNode;
        /// <summary>
        /// Hierarchy of the current design session. Every node search in this class goes through
        /// it.
        /// </summary>
        private IConfigurationUIHierarchy hierarchy;
        /// <summary>
        /// Result object, created once per builder and filled in place by Build and its helpers.
        /// </summary>
        private BriteZaSettings settings;

        public BriteZaSettingsBuilder(IServiceProvider serviceProvider, BriteZaSettingsNode briteZaSettingsNode)
        {
            this.briteZaSettingsNode = briteZaSettingsNode;
            // The hierarchy is taken from the service provider once here, so later searches all
            // run against the hierarchy that was current when the builder was made.
            this.hierarchy = ServiceHelper.GetCurrentHierarchy(serviceProvider);
            this.settings = new BriteZaSettings();
        }

        public BriteZaSettings Build()
        {
            // A null root skips all copying, and the freshly constructed settings object is
            // returned as is.
            if(briteZaSettingsNode != null)
            {
                settings.Name = briteZaSettingsNode.Name;
                settings.EnableCompression = briteZaSettingsNode.EnableCompression;
                // The default service is stored by name only: the selected ServiceProviderNode's
                // Name becomes DefaultServiceName.
                settings.DefaultServiceName = briteZaSettingsNode.DefaultServiceProvider.Name;
                settings.SecurityURL = briteZaSettingsNode.SecurityURL;

                // Cache manager and symmetric provider are optional references. When no node is
                // selected, the matching name on settings stays as the constructor left it.
                if (briteZaSettingsNode.CacheManager != null)
                {
                    settings.CacheName = briteZaSettingsNode.CacheManager.Name;
                }

                if (briteZaSettingsNode.SymmetricAlgorithmProvider != null)
                {
                    settings.SymmetricEncryptionName = briteZaSettingsNode.SymmetricAlgorithmProvider.Name;
                }
                
                // Services are built before shields. Both walk the same hierarchy from the root
                // node and write to separate collections on settings.
                this.BuildServiceProviders();
                this.BuildShields();
            }

            return settings;
        }

        private void BuildServiceProviders()
        {
            foreach (ServiceProviderNode serviceProviderNode in this.hierarchy.FindNodesByType(this.briteZaSettingsNode, typeof(ServiceProviderNode)))
            {
                // The node supplies its data object. A node that returns null is skipped entirely,
                // including its atoms and definition generators.
                ServiceProviderData data = serviceProviderNode.Service;

                if (data != null)
                {
                    // The selected database node is reduced to its Name before the data object is
                    // stored.
                    if (serviceProviderNode.CredentialInfoProviderDatabase != null)
                    {
                        data.CredentialInfoProviderDatabase = serviceProviderNode.CredentialInfoProviderDatabase.Name;
                    }

                    // ref lets the callee replace the object, but the callees shown only fill its
                    // collections. The same object is then added to settings.Services.
                    BuildServiceProvider(ref data, serviceProviderNode);
                    BuildDefinitionGenerators(ref data, serviceProviderNode);

                    settings.Services.Add(data);
                }
            }
        }

        private void BuildServiceProvider(ref ServiceProviderData data, ServiceProviderNode node)
        {
            // Every AtomNode found under the service is turned into AtomData, whatever category
            // node it sits beneath. The category is recovered later from the node's position.
            foreach (AtomNode atomNode in this.hierarchy.FindNodesByType(node, typeof(AtomNode)))
            {
                AtomData atomData = atomNode.AtomData;
                if (atomData != null)
                {
                    BuildAtom(ref atomData, atomNode);

                    data.Atoms.Add(atomData);
                }
            }
        }

        public void BuildAtom(ref AtomData data, AtomNode node)
        {
            // The category is rebuilt from the atom's place among category nodes. A path of "/"
            // means the atom has no category, and it is saved as null rather than as "/".
            data.Category = Helper.GetCategoryPathName(node);

            if (data.Category == "/")
            {
                data.Category = null;
            }

            // Only one ParameterCollectionNode is looked up per atom. Its direct child nodes are
            // cast to ParameterNode.
            ParameterCollectionNode parameterCollectionNode =
                this.hierarchy.FindNodeByType(node, typeof (ParameterCollectionNode)) as ParameterCollectionNode;

            if (parameterCollectionNode != null)
            {
                foreach (ParameterNode parameterNode in parameterCollectionNode.Nodes)
                {
                    ParameterData parameterData = parameterNode.ParameterData;
                    if (parameterData != null)
                    {
                        BuildParameter(ref parameterData, parameterNode);

                        data.Parameters.Add(parameterData);
                    }
                }
            }

            AtomCachingNode atomCachingNode = this.hierarchy.FindNodeByType(node, typeof(AtomCachingNode)) as AtomCachingNode;
            if (atomCachingNode != null)
            {
                AtomCachingData cachingData = atomCachingNode.AtomCachingData;
                
                // Empty caching data is left off the atom. This matches CreateAtomNode in
                // BriteZaSettingsNodeBuilder, which only adds an AtomCachingNode when the data is
                // non-empty.
                if(!cachingData.IsEmpty())
                {
                    data.CachingData = cachingData;
                }
            }

            foreach (GeneratorNode generatorNode in this.hierarchy.FindNodesByType(node, typeof(GeneratorNode)))
            {
                GeneratorData generatorData = generatorNode.GeneratorData;
                if(generatorData != null)
                {
                    BuildGenerator(ref generatorData, generatorNode);

                    data.Generators.Add(generatorData);
                }
            }

            // At most one executor node is looked up. Its name goes into ExecutorName and its data
            // into Executors, so both carry the same executor.
            ExecutorNode executorNode = this.hierarchy.FindNodeByType(node, typeof (ExecutorNode)) as ExecutorNode;
            if (executorNode != null)
            {
                ExecutorData executorData = executorNode.ExecutorData;

                data.ExecutorName = executorData.Name;
                data.Executors.Add(executorData);
            }

            // Each shield link under the atom becomes ShieldLinkData, completed by BuildShieldLink
            // with the link's parameter data.
            foreach (ShieldLinkNode shieldLinkNode in this.hierarchy.FindNodesByType(node, typeof(ShieldLinkNode)))
            {
                ShieldLinkData shieldLinkData = shieldLinkNode.ShieldLinkData;

                if (shieldLinkData != null)
                {
                    BuildShieldLink(ref shieldLinkData, shieldLinkNode);

                    data.Shields.Add(shieldLinkData);
                }
            }
        }

        private void BuildShieldLink(ref ShieldLinkData data, ShieldLinkNode node)
        {
            // Parameter data from each ShieldLinkParameterNode under the link is copied as the
            // node returns it. Null data is skipped.
            foreach (ShieldLinkParameterNode shieldLinkParameterNode in this.hierarchy.FindNodesByType(node, typeof(ShieldLinkParameterNode)))
            {
                ShieldLinkParameterData shieldLinkParameterData = shieldLinkParameterNode.ShieldLinkParameterData;

                if (shieldLinkParameterData != null)
                {
                    data.Parameters.Add(shieldLinkParameterData);
                }
            }
        }

        private void BuildGenerator(ref GeneratorData generatorData, GeneratorNode generatorNode)
        {
            // Only RSS generator nodes get extra work: every NameValueNode beneath them adds its
            // NameValueData to the RSS data's FieldMappings. Other generator data is added as the
            // node returned it.
            if(generatorNode is RSSGeneratorNode)
            {
                RSSGeneratorData rssData = generatorData as RSSGeneratorData;
                foreach(NameValueNode fieldMappingNode in this.hierarchy.FindNodesByType(generatorNode, typeof(NameValueNode)))
                {
                    rssData.FieldMappings.Add(fieldMappingNode.NameValueData);
                }
            }
        }

        private void BuildParameter(ref ParameterData data, ParameterNode node)
        {
            // Validators are gathered from ValidatorNode children of the parameter node. Null
            // validator data is skipped.
            foreach (ValidatorNode validatorNode in this.hierarchy.FindNodesByType(node, typeof(ValidatorNode)))
            {
                ValidatorData validatorData = validatorNode.ValidatorData;
                if (validatorData != null)
                {
                    data.Validators.Add(validatorData);
                }
            }
        }

        private void BuildShields()
        {
            // Shields are collected from anywhere under the root node, not per service. They form
            // the settings-level Shields list that shield links refer to by name.
            foreach (ShieldNode node in this.hierarchy.FindNodesByType(this.briteZaSettingsNode, typeof(ShieldNode)))
            {
                ShieldData shieldData = node.ShieldData;

                if(shieldData != null)
                {
                    BuildShield(ref shieldData, node);

                    this.settings.Shields.Add(shieldData);
                }
            }
        } 

        public void BuildShield(ref ShieldData shieldData, ShieldNode node)
        {
            // The shield's parameter data is appended to the ShieldData the node just produced.
            // For SQLShieldNode, that is a fresh object built on each read.
            foreach (ShieldParameterNode shieldParameterNode in this.hierarchy.FindNodesByType(node, typeof(ShieldParameterNode)))
            {
                ShieldParameterData shieldParameterData = shieldParameterNode.ShieldParameterData;

                if(shieldParameterData != null)
                {
                    shieldData.Parameters.Add(shieldParameterData);
                }
            }
        }

        private void BuildDefinitionGenerators(ref ServiceProviderData data, ServiceProviderNode node)
        {
            // Each definition generator node's data is added as the node returns it. There is no
            // null check here, unlike the other collections.
            foreach (DefinitionGeneratorNode definitionGeneratorNode in this.hierarchy.FindNodesByType(node, typeof(DefinitionGeneratorNode)))
            {
                DefinitionGeneratorData definitionGeneratorData = definitionGeneratorNode.DefinitionGeneratorData;

                data.DefinitionGenerators.Add(definitionGeneratorData);
            }
        }
    }
}
