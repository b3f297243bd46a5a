// Stand-in for Enterprise Library's logging block design nodes (a configuration console plug-in),
// written from the calls that the plug-ins in this repository make: the file's logging categories as
// nodes that other nodes reference, written back on save with the rest of the section unchanged.
using System;
using System.ComponentModel;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources;

[assembly: ConfigurationDesignManager(typeof(LoggingConfigurationDesignManager))]

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design
{
    /// <summary>The loggingConfiguration section; holds its categories as nodes and keeps the rest as read.</summary>
    public sealed class LoggingSettingsNode : ConfigurationSectionNode
    {
        private readonly LoggingSettings settings;

        public LoggingSettingsNode() : this(new LoggingSettings())
        {
        }

        public LoggingSettingsNode(LoggingSettings settings) : base("Logging")
        {
            this.settings = settings;
        }

        [ReadOnly(true)]
        public override string Name
        {
            get { return base.Name; }
        }

        public bool Enabled
        {
            get { return settings.Enabled; }
            set { settings.Enabled = value; }
        }

        /// <summary>The section to save: what was read, with the categories of the nodes below.</summary>
        internal LoggingSettings Build()
        {
            LoggingSettings built = new LoggingSettings();
            built.Enabled = settings.Enabled;
            foreach (FormatterData formatter in settings.Formatters) built.Formatters.Add(formatter);
            foreach (FlatFileTraceListenerData listener in settings.TraceListeners) built.TraceListeners.Add(listener);
            foreach (TraceSourceNode source in Hierarchy.FindNodesByType(this, typeof(TraceSourceNode))) built.TraceSources.Add(source.TraceSourceData);
            return built;
        }
    }

    public class LoggingConfigurationDesignManager : ConfigurationDesignManager
    {
        public override void Register(IServiceProvider serviceProvider)
        {
            new LoggingCommandRegistrar(serviceProvider).Register();
        }

        protected override void OpenCore(IServiceProvider serviceProvider, ConfigurationApplicationNode rootNode, ConfigurationSection section)
        {
            LoggingSettings settings = section as LoggingSettings;
            if (settings == null) return;
            LoggingSettingsNode settingsNode = new LoggingSettingsNode(settings);
            // Only the categories become nodes here. Formatters and listeners stay inside the read
            // settings, and Build adds them unchanged on save. Enterprise Library's console, by
            // contrast, shows formatters, trace listeners and special sources as nodes of their
            // own.
            foreach (TraceSourceData data in settings.TraceSources) settingsNode.AddNode(new TraceSourceNode(data));
            SetProtectionProvider(section, settingsNode);
            rootNode.AddNode(settingsNode);
        }

        protected override ConfigurationSectionInfo GetConfigurationSectionInfo(IServiceProvider serviceProvider)
        {
            ConfigurationNode rootNode = ServiceHelper.GetCurrentRootNode(serviceProvider);
            LoggingSettingsNode node = (LoggingSettingsNode)rootNode.Hierarchy.FindNodeByType(rootNode, typeof(LoggingSettingsNode));
            return new ConfigurationSectionInfo(node, node == null ? null : node.Build(), LoggingSettings.SectionName, GetProtectionProviderName(node));
        }
    }

    internal class LoggingCommandRegistrar : CommandRegistrar
    {
        public LoggingCommandRegistrar(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public override void Register()
        {
            AddSingleChildNodeCommand("Logging", "Add the logging section", typeof(LoggingSettingsNode), typeof(ConfigurationApplicationNode));
            AddDefaultCommands(typeof(LoggingSettingsNode));
            AddMultipleChildNodeCommand("Category", "Add a logging category", typeof(TraceSourceNode), typeof(LoggingSettingsNode));
            AddDefaultCommands(typeof(TraceSourceNode));
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.Design.Sources
{
    /// <summary>A logging category; its listener references are kept as read.</summary>
    public class TraceSourceNode : ConfigurationNode
    {
        private readonly TraceSourceData data;

        public TraceSourceNode() : this(new TraceSourceData("Category"))
        {
        }

        public TraceSourceNode(TraceSourceData data) : base(data.Name)
        {
            this.data = data;
        }

        [Browsable(false)]
        public TraceSourceData TraceSourceData
        {
            get
            {
                data.Name = Name;
                return data;
            }
        }
    }
}
