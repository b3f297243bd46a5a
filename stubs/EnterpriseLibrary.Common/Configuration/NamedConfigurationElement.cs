/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves. Written from the callers in this repository: configuration elements keyed
 * by name, and named elements that carry the type of the object they configure. They load from and
 * save to .config files through System.Configuration.
 */
using System;
using System.Configuration;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	/// <summary>A configuration element identified by its "name" attribute.</summary>
	public class NamedConfigurationElement : ConfigurationElement
	{
		const string nameProperty = "name";

		public NamedConfigurationElement()
		{
		}

		public NamedConfigurationElement(string name)
		{
			Name = name;
		}

		[ConfigurationProperty(nameProperty, IsKey = true, IsRequired = true)]
		public string Name
		{
			get { return (string)this[nameProperty]; }
			set { this[nameProperty] = value; }
		}

		internal void DeserializeFrom(XmlReader reader)
		{
			DeserializeElement(reader, false);
		}

		/// <summary>
		/// Writes the free attributes of custom provider data (those that no declared property holds)
		/// beside the declared ones.
		/// </summary>
		protected override bool SerializeElement(XmlWriter writer, bool serializeCollectionKey)
		{
			ICustomProviderData custom = this as ICustomProviderData;
			bool written = false;
			if (custom != null && !serializeCollectionKey)
			{
				foreach (string key in custom.Attributes.AllKeys)
				{
					if (writer != null)
						writer.WriteAttributeString(key, custom.Attributes[key]);
					written = true;
				}
			}
			return base.SerializeElement(writer, serializeCollectionKey) | written;
		}
	}

	/// <summary>
	/// A named element whose "type" attribute names the type of the object it configures
	/// (an assembly-qualified name).
	/// </summary>
	public class NameTypeConfigurationElement : NamedConfigurationElement
	{
		const string typeProperty = "type";

		public NameTypeConfigurationElement()
		{
		}

		public NameTypeConfigurationElement(string name, Type type)
			: base(name)
		{
			Type = type;
		}

		[ConfigurationProperty(typeProperty, IsRequired = true)]
		public string TypeName
		{
			get { return (string)this[typeProperty]; }
			set { this[typeProperty] = value; }
		}

		public Type Type
		{
			get { return string.IsNullOrEmpty(TypeName) ? null : Type.GetType(TypeName, true); }
			set { TypeName = value == null ? null : value.AssemblyQualifiedName; }
		}
	}

	/// <summary>
	/// Names, on an object's class, the configuration element class that configures it; a
	/// <see cref="NameTypeConfigurationElementCollection{T, TCustom}"/> loads an element as that class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ConfigurationElementTypeAttribute : Attribute
	{
		public ConfigurationElementTypeAttribute(Type configurationType)
		{
			ConfigurationType = configurationType;
		}

		public Type ConfigurationType { get; private set; }
	}
}
