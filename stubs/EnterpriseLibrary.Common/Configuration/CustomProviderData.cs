/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves. Written from the callers in this repository (CustomGeneratorData): the
 * data of a custom provider keeps, beside its declared properties, any other attributes that the
 * .config file gives it, and writes them back when saved.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	/// <summary>Configuration data with free attributes, handed to the provider it configures.</summary>
	public interface ICustomProviderData
	{
		NameValueCollection Attributes { get; }
	}

	/// <summary>The base-class behaviour that a <see cref="CustomProviderDataHelper{T}"/> calls back to.</summary>
	public interface IHelperAssistedCustomConfigurationData<T>
		where T : ConfigurationElement, IHelperAssistedCustomConfigurationData<T>
	{
		bool BaseIsModified();
		void BaseReset(ConfigurationElement parentElement);
		void BaseUnmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode);
	}

	/// <summary>
	/// Does the work of a custom provider data element: its declared properties, and the free
	/// attributes that no property declares.
	/// </summary>
	public class CustomProviderDataHelper<T>
		where T : ConfigurationElement, IHelperAssistedCustomConfigurationData<T>
	{
		readonly T element;
		readonly NameValueCollection attributes = new NameValueCollection();
		readonly ConfigurationPropertyCollection properties = new ConfigurationPropertyCollection();
		bool modified;

		public CustomProviderDataHelper(T element)
		{
			this.element = element;
			foreach (PropertyInfo property in element.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				ConfigurationPropertyAttribute declared = (ConfigurationPropertyAttribute)
					Attribute.GetCustomAttribute(property, typeof(ConfigurationPropertyAttribute), true);
				if (declared != null && !properties.Contains(declared.Name))
					properties.Add(new ConfigurationProperty(declared.Name, property.PropertyType, declared.DefaultValue, declared.Options));
			}
		}

		public NameValueCollection Attributes
		{
			get { return attributes; }
		}

		public ConfigurationPropertyCollection Properties
		{
			get { return properties; }
		}

		public bool HandleOnDeserializeUnrecognizedAttribute(string name, string value)
		{
			attributes[name] = value;
			return true;
		}

		public void HandleSetAttributeValue(string key, string value)
		{
			attributes[key] = value;
			modified = true;
		}

		public bool HandleIsModified()
		{
			return modified || element.BaseIsModified();
		}

		public void HandleReset(ConfigurationElement parentElement)
		{
			element.BaseReset(parentElement);
			ICustomProviderData parent = parentElement as ICustomProviderData;
			if (parent != null)
				attributes.Add(parent.Attributes);
		}

		public void HandleUnmerge(ConfigurationElement sourceElement, ConfigurationElement parentElement, ConfigurationSaveMode saveMode)
		{
			element.BaseUnmerge(sourceElement, parentElement, saveMode);
			attributes.Add(((ICustomProviderData)sourceElement).Attributes);
		}
	}
}
