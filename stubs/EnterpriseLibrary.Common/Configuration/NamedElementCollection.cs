/*
 * Stand-in for Enterprise Library 4.x Common configuration (Microsoft.Practices.EnterpriseLibrary.Common),
 * which no registry serves. Written from the callers in this repository: collections of named
 * elements (<add name="..."/>), and collections whose elements are loaded as the configuration class
 * that the type named in their "type" attribute asks for.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
	/// <summary>Named elements, as &lt;add name="..."/&gt;, found by name or position.</summary>
	public class NamedElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
		where T : NamedConfigurationElement, new()
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new T();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((T)element).Name;
		}

		public void Add(T element)
		{
			BaseAdd(element, true);
		}

		public void Clear()
		{
			BaseClear();
		}

		/// <summary>The element with that name, or null.</summary>
		public T Get(string name)
		{
			return (T)BaseGet(name);
		}

		public T Get(int index)
		{
			return (T)BaseGet(index);
		}

		public bool Contains(string name)
		{
			return BaseGet(name) != null;
		}

		public void ForEach(Action<T> action)
		{
			foreach (T element in this)
				action(element);
		}

		public new IEnumerator<T> GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return (T)BaseGet(i);
		}
	}

	/// <summary>
	/// Named elements with a "type" attribute. Each element is loaded as the configuration class that
	/// the named type's <see cref="ConfigurationElementTypeAttribute"/> asks for, or as TCustom when
	/// the type has none or cannot be loaded here.
	/// </summary>
	public class NameTypeConfigurationElementCollection<T, TCustom> : NamedElementCollection<T>
		where T : NameTypeConfigurationElement, new()
		where TCustom : T, new()
	{
		protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
		{
			if (elementName != AddElementName)
				return base.OnDeserializeUnrecognizedElement(elementName, reader);

			string typeName = reader.GetAttribute("type");
			if (string.IsNullOrEmpty(typeName))
				throw new ConfigurationErrorsException("The element has no type attribute.", reader);
			Type type = Type.GetType(typeName, false);
			ConfigurationElementTypeAttribute attribute = type == null ? null : (ConfigurationElementTypeAttribute)
				Attribute.GetCustomAttribute(type, typeof(ConfigurationElementTypeAttribute));
			Type configurationType = attribute == null ? typeof(TCustom) : attribute.ConfigurationType;
			if (!typeof(T).IsAssignableFrom(configurationType))
				throw new ConfigurationErrorsException("The type " + typeName + " is not configured by a " + typeof(T).Name + ".", reader);

			T element = (T)Activator.CreateInstance(configurationType);
			element.DeserializeFrom(reader);
			BaseAdd(element, true);
			return true;
		}
	}
}
