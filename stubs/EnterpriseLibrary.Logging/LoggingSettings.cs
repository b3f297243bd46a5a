/*
 * Stand-in for Enterprise Library 4.x Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no
 * registry serves. Written from the callers in this repository: the configuration section that routes
 * a category's entries to flat-file listeners, each writing them through a formatter (a custom
 * formatter class with a constructor taking the element's other attributes).
 *
 *   <section name="loggingConfiguration"
 *            type="Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, Microsoft.Practices.EnterpriseLibrary.Logging" />
 *   <loggingConfiguration enabled="true">
 *     <formatters>
 *       <add name="MS Formatter" type="MS.Services.MSExceptionLogFormatter, MS.Services" />
 *     </formatters>
 *     <listeners>
 *       <add name="Log File" fileName="App_Data/services.log" formatter="MS Formatter" />
 *     </listeners>
 *     <categorySources>
 *       <add name="Services">
 *         <listeners>
 *           <add name="Log File" />
 *         </listeners>
 *       </add>
 *     </categorySources>
 *   </loggingConfiguration>
 */
using System.Collections.Specialized;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
	public class LoggingSettings : SerializableConfigurationSection
	{
		public const string SectionName = "loggingConfiguration";
		const string enabledProperty = "enabled";
		const string formattersProperty = "formatters";
		const string listenersProperty = "listeners";
		const string categorySourcesProperty = "categorySources";

		[ConfigurationProperty(enabledProperty, DefaultValue = true)]
		public bool Enabled
		{
			get { return (bool)this[enabledProperty]; }
			set { this[enabledProperty] = value; }
		}

		[ConfigurationProperty(formattersProperty)]
		public NameTypeConfigurationElementCollection<FormatterData, CustomFormatterData> Formatters
		{
			get { return (NameTypeConfigurationElementCollection<FormatterData, CustomFormatterData>)this[formattersProperty]; }
		}

		[ConfigurationProperty(listenersProperty)]
		public NamedElementCollection<FlatFileTraceListenerData> TraceListeners
		{
			get { return (NamedElementCollection<FlatFileTraceListenerData>)this[listenersProperty]; }
		}

		[ConfigurationProperty(categorySourcesProperty)]
		public NamedElementCollection<TraceSourceData> TraceSources
		{
			get { return (NamedElementCollection<TraceSourceData>)this[categorySourcesProperty]; }
		}
	}

	/// <summary>A formatter: the name and class of a log formatter.</summary>
	public class FormatterData : NameTypeConfigurationElement
	{
		public FormatterData()
		{
		}
	}

	/// <summary>
	/// A custom formatter: its class is built with a NameValueCollection of the element's other
	/// attributes.
	/// </summary>
	public class CustomFormatterData : FormatterData, ICustomProviderData, IHelperAssistedCustomConfigurationData<CustomFormatterData>
	{
		readonly CustomProviderDataHelper<CustomFormatterData> helper;

		public CustomFormatterData()
		{
			helper = new CustomProviderDataHelper<CustomFormatterData>(this);
		}

		public NameValueCollection Attributes
		{
			get { return helper.Attributes; }
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get { return helper.Properties; }
		}

		protected override bool OnDeserializeUnrecognizedAttribute(string name, string value)
		{
			return helper.HandleOnDeserializeUnrecognizedAttribute(name, value);
		}

		protected override bool IsModified()
		{
			return helper.HandleIsModified();
		}

		protected override void Reset(ConfigurationElement parentElement)
		{
			helper.HandleReset(parentElement);
		}

		protected override void Unmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode)
		{
			helper.HandleUnmerge(sourceElement, parentElement, saveMode);
		}

		public bool BaseIsModified()
		{
			return base.IsModified();
		}

		public void BaseReset(ConfigurationElement parentElement)
		{
			base.Reset(parentElement);
		}

		public void BaseUnmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode)
		{
			base.Unmerge(sourceElement, parentElement, saveMode);
		}
	}

	/// <summary>
	/// A listener that appends each entry, formatted by the named formatter (or its message when it
	/// names none), to a text file; a relative file name is taken from the application's base folder.
	/// </summary>
	public class FlatFileTraceListenerData : NamedConfigurationElement
	{
		const string fileNameProperty = "fileName";
		const string formatterProperty = "formatter";

		public FlatFileTraceListenerData()
		{
		}

		[ConfigurationProperty(fileNameProperty, IsRequired = true)]
		public string FileName
		{
			get { return (string)this[fileNameProperty]; }
			set { this[fileNameProperty] = value; }
		}

		[ConfigurationProperty(formatterProperty)]
		public string Formatter
		{
			get { return (string)this[formatterProperty]; }
			set { this[formatterProperty] = value; }
		}
	}

	/// <summary>A category: the listeners its entries go to.</summary>
	public class TraceSourceData : NamedConfigurationElement
	{
		const string listenersProperty = "listeners";

		public TraceSourceData()
		{
		}

		public TraceSourceData(string name)
			: base(name)
		{
		}

		[ConfigurationProperty(listenersProperty)]
		public NamedElementCollection<TraceListenerReferenceData> TraceListeners
		{
			get { return (NamedElementCollection<TraceListenerReferenceData>)this[listenersProperty]; }
		}
	}

	/// <summary>A listener of a category, by name.</summary>
	public class TraceListenerReferenceData : NamedConfigurationElement
	{
		public TraceListenerReferenceData()
		{
		}
	}
}
