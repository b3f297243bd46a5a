/*
 * Stand-in for Enterprise Library 4.x Common configuration object building
 * (Microsoft.Practices.EnterpriseLibrary.Common), which no registry serves. Written from the callers in
 * this repository: a factory base that creates an object by name through the custom factory that the
 * object's class names in its [CustomFactory] attribute, and the attributes and interfaces that the
 * project's configuration classes carry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.ObjectBuilder2;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
	/// <summary>Creates the object configured under a name in a configuration source.</summary>
	public interface ICustomFactory
	{
		object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache);
	}

	/// <summary>Names, on a class, the <see cref="ICustomFactory"/> that creates its objects.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public sealed class CustomFactoryAttribute : Attribute
	{
		public CustomFactoryAttribute(Type factoryType)
		{
			FactoryType = factoryType;
		}

		public Type FactoryType { get; private set; }
	}

	/// <summary>Builds an object from its configuration element.</summary>
	public interface IAssembler<TObject, TConfiguration>
	{
		TObject Assemble(IBuilderContext context, TConfiguration objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache);
	}

	/// <summary>Names, on a configuration class, the assembler of the objects it configures (inert here: nothing reads it).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AssemblerAttribute : Attribute
	{
		public AssemblerAttribute(Type assemblerType)
		{
		}
	}

	/// <summary>Named by [Assembler] attributes only; the project's factories create these objects themselves.</summary>
	public class TypeInstantiationAssembler<TObject, TConfiguration>
	{
	}

	/// <summary>Named by [Assembler] attributes only; the project's factories create these objects themselves.</summary>
	public class CustomProviderAssembler<TObject, TConfiguration, TCustom>
	{
	}

	/// <summary>Attributes looked up on types, kept once found.</summary>
	public class ConfigurationReflectionCache
	{
		readonly Dictionary<KeyValuePair<Type, Type>, Attribute> attributes = new Dictionary<KeyValuePair<Type, Type>, Attribute>();

		public TAttribute GetCustomAttribute<TAttribute>(Type type) where TAttribute : Attribute
		{
			KeyValuePair<Type, Type> key = new KeyValuePair<Type, Type>(type, typeof(TAttribute));
			lock (attributes)
			{
				Attribute attribute;
				if (!attributes.TryGetValue(key, out attribute))
				{
					attribute = Attribute.GetCustomAttribute(type, typeof(TAttribute));
					attributes.Add(key, attribute);
				}
				return (TAttribute)attribute;
			}
		}
	}

	/// <summary>
	/// Creates T objects by name from a configuration source (the application's configuration by
	/// default) through the custom factory named by T's <see cref="CustomFactoryAttribute"/>. Each
	/// call builds a new object in a new build context.
	/// </summary>
	public abstract class LocatorNameTypeFactoryBase<T>
	{
		static readonly ConfigurationReflectionCache reflectionCache = new ConfigurationReflectionCache();
		readonly IConfigurationSource configurationSource;

		protected LocatorNameTypeFactoryBase()
			: this(new SystemConfigurationSource())
		{
		}

		protected LocatorNameTypeFactoryBase(IConfigurationSource configurationSource)
		{
			this.configurationSource = configurationSource;
		}

		/// <summary>The object configured without a name.</summary>
		public T CreateDefault()
		{
			return Create(null);
		}

		public T Create(string name)
		{
			CustomFactoryAttribute attribute = reflectionCache.GetCustomAttribute<CustomFactoryAttribute>(typeof(T));
			if (attribute == null)
				throw new InvalidOperationException(typeof(T).FullName + " names no custom factory.");
			ICustomFactory factory = (ICustomFactory)Activator.CreateInstance(attribute.FactoryType);
			IBuilderContext context = new BuilderContext(new Locator(), new LifetimeContainer());
			return (T)factory.CreateObject(context, name, configurationSource, reflectionCache);
		}
	}
}
