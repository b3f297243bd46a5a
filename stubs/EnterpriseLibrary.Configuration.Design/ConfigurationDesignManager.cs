// Stand-in for Enterprise Library's design managers, node maps and node builders (the configuration
// console's host library), written from the calls that the plug-ins in this repository make.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design.Validation;

namespace Microsoft.Practices.EnterpriseLibrary.Configuration.Design
{
    /// <summary>Names a plug-in assembly's design manager, so that the console loads it.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ConfigurationDesignManagerAttribute : Attribute
    {
        private readonly Type configurationDesignManager;

        public ConfigurationDesignManagerAttribute(Type configurationDesignManager)
        {
            this.configurationDesignManager = configurationDesignManager;
        }

        public Type ConfigurationDesignManager
        {
            get { return configurationDesignManager; }
        }
    }

    /// <summary>A section as a design manager saves it: its node, its settings, its name and protection.</summary>
    public class ConfigurationSectionInfo
    {
        private readonly ConfigurationNode node;
        private readonly ConfigurationSection section;
        private readonly string sectionName;
        private readonly string protectionProviderName;

        public ConfigurationSectionInfo(ConfigurationNode node, ConfigurationSection section, string sectionName)
            : this(node, section, sectionName, null)
        {
        }

        public ConfigurationSectionInfo(ConfigurationNode node, ConfigurationSection section, string sectionName, string protectionProviderName)
        {
            this.node = node;
            this.section = section;
            this.sectionName = sectionName;
            this.protectionProviderName = protectionProviderName;
        }

        public ConfigurationNode Node
        {
            get { return node; }
        }

        public ConfigurationSection Section
        {
            get { return section; }
        }

        public string SectionName
        {
            get { return sectionName; }
        }

        public string ProtectionProviderName
        {
            get { return protectionProviderName; }
        }
    }

    /// <summary>
    /// A block's design-time entry point: registers its commands and node maps, turns its section of the
    /// current hierarchy's file into nodes, and writes the nodes back into that section.
    /// </summary>
    public abstract class ConfigurationDesignManager
    {
        public abstract void Register(IServiceProvider serviceProvider);

        /// <summary>Reads the section named by GetConfigurationSectionInfo; failures go to the error log.</summary>
        public void Open(IServiceProvider serviceProvider)
        {
            ConfigurationApplicationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            string sectionName = null;
            try
            {
                sectionName = GetConfigurationSectionInfo(serviceProvider).SectionName;
                ConfigurationSection section = OpenConfiguration(rootNode.ConfigurationFile).GetSection(sectionName);
                OpenCore(serviceProvider, rootNode, section);
            }
            catch (Exception e)
            {
                LogError(serviceProvider, rootNode, sectionName, e);
            }
        }

        /// <summary>Writes the section into the file (a null section is removed); failures go to the error log.</summary>
        public virtual void Save(IServiceProvider serviceProvider)
        {
            ConfigurationApplicationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            ConfigurationSectionInfo info = null;
            try
            {
                info = GetConfigurationSectionInfo(serviceProvider);
                WriteSection(rootNode.ConfigurationFile, info);
            }
            catch (Exception e)
            {
                LogError(serviceProvider, info == null || info.Node == null ? rootNode : info.Node, info == null ? null : info.SectionName, e);
            }
        }

        /// <summary>
        /// Puts the section's XML in place of the file's element of that name, declaring the section in
        /// configSections when neither the file nor machine.config does; a null section is taken out.
        /// (Mono's configuration API neither removes nor replaces a section that the file holds.)
        /// </summary>
        public static void WriteSection(string file, ConfigurationSectionInfo info)
        {
            bool declared = OpenConfiguration(file).Sections[info.SectionName] != null;
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.Load(file);
            XmlElement configuration = document.DocumentElement;
            XmlNode old = configuration.SelectSingleNode(info.SectionName);
            XmlNode declaration = configuration.SelectSingleNode("configSections/section[@name='" + info.SectionName + "']");
            if (info.Section == null)
            {
                if (old != null) configuration.RemoveChild(old);
                if (declaration != null) declaration.ParentNode.RemoveChild(declaration);
            }
            else
            {
                MethodInfo serialize = typeof(ConfigurationSection).GetMethod("SerializeSection", BindingFlags.Instance | BindingFlags.NonPublic);
                XmlDocumentFragment fragment = document.CreateDocumentFragment();
                fragment.InnerXml = (string)serialize.Invoke(info.Section, new object[] { null, info.SectionName, ConfigurationSaveMode.Minimal });
                if (old != null) configuration.ReplaceChild(fragment, old);
                else configuration.AppendChild(fragment);
                if (!declared)
                {
                    XmlNode sections = configuration.SelectSingleNode("configSections");
                    if (sections == null) sections = configuration.PrependChild(document.CreateElement("configSections"));
                    XmlElement section = document.CreateElement("section");
                    section.SetAttribute("name", info.SectionName);
                    section.SetAttribute("type", info.Section.GetType().AssemblyQualifiedName);
                    sections.AppendChild(section);
                }
            }
            document.Save(file);
            if (info.Section != null && !string.IsNullOrEmpty(info.ProtectionProviderName))
            {
                System.Configuration.Configuration saved = OpenConfiguration(file);
                saved.Sections[info.SectionName].SectionInformation.ProtectSection(info.ProtectionProviderName);
                saved.Save(ConfigurationSaveMode.Minimal);
            }
        }

        protected virtual void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
        }

        protected abstract ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider);

        /// <summary>Opens the file itself as the configuration to read or write.</summary>
        protected static System.Configuration.Configuration OpenConfiguration(string file)
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = file;
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        protected void SetProtectionProvider(ConfigurationSection section, ConfigurationSectionNode node)
        {
            if (section.SectionInformation.IsProtected && section.SectionInformation.ProtectionProvider != null)
                node.ProtectionProvider = section.SectionInformation.ProtectionProvider.Name;
        }

        protected string GetProtectionProviderName(ConfigurationSectionNode node)
        {
            return node == null ? null : node.ProtectionProvider;
        }

        private static void LogError(IServiceProvider serviceProvider, ConfigurationNode node, string sectionName, Exception e)
        {
            ServiceHelper.GetService<IErrorLogService>(serviceProvider).LogError(new ValidationError(node, sectionName, e.Message));
        }
    }

    /// <summary>Creates nodes for configuration data types, as the node maps say.</summary>
    public interface INodeCreationService
    {
        void AddNodeMap(Type nodeType, Type dataType);
        ConfigurationNode CreateNodeByDataType(Type dataType, object[] constructorArguments);
    }

    public class NodeCreationService : INodeCreationService
    {
        private readonly Dictionary<Type, Type> nodeTypes = new Dictionary<Type, Type>();

        public void AddNodeMap(Type nodeType, Type dataType)
        {
            nodeTypes[dataType] = nodeType;
        }

        /// <summary>The node mapped to dataType (or its nearest mapped base type), or null if none is.</summary>
        public ConfigurationNode CreateNodeByDataType(Type dataType, object[] constructorArguments)
        {
            for (Type type = dataType; type != null; type = type.BaseType)
            {
                Type nodeType;
                if (nodeTypes.TryGetValue(type, out nodeType))
                    return (ConfigurationNode)Activator.CreateInstance(nodeType,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, constructorArguments, null);
            }
            return null;
        }
    }

    /// <summary>Base of the plug-ins' registrars of node maps.</summary>
    public abstract class NodeMapRegistrar
    {
        private readonly IServiceProvider serviceProvider;

        protected NodeMapRegistrar(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public abstract void Register();

        /// <summary>Maps dataType to nodeType; text is the entry's display name.</summary>
        protected void AddSingleNodeMap(string text, Type nodeType, Type dataType)
        {
            ServiceHelper.GetService<INodeCreationService>(serviceProvider).AddNodeMap(nodeType, dataType);
        }
    }

    /// <summary>Base of the plug-ins' builders of nodes from configuration data.</summary>
    public abstract class NodeBuilder
    {
        private readonly IServiceProvider serviceProvider;

        protected NodeBuilder(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        protected IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        protected INodeCreationService NodeCreationService
        {
            get { return ServiceHelper.GetService<INodeCreationService>(serviceProvider); }
        }
    }
}
