/*
 * Stand-in for Enterprise Library 4.x ObjectBuilder2 (Microsoft.Practices.ObjectBuilder2), which no
 * registry serves. Written from the callers in this repository: the build context that a custom
 * factory registers the object it creates with (its locator under a type-and-name key, and its
 * lifetime container).
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
	/// <summary>The context of one build: where created objects are registered.</summary>
	public interface IBuilderContext
	{
		IReadWriteLocator Locator { get; }
		ILifetimeContainer Lifetime { get; }
	}

	/// <summary>Objects registered by key during a build.</summary>
	public interface IReadWriteLocator
	{
		void Add(object key, object value);
	}

	/// <summary>Objects whose lifetime ends with the build's owner.</summary>
	public interface ILifetimeContainer
	{
		void Add(object item);
	}

	/// <summary>The key of an object built for a type under a name.</summary>
	public sealed class NamedTypeBuildKey
	{
		public NamedTypeBuildKey(Type type, string name)
		{
			Type = type;
			Name = name;
		}

		public Type Type { get; private set; }
		public string Name { get; private set; }

		public override bool Equals(object obj)
		{
			NamedTypeBuildKey other = obj as NamedTypeBuildKey;
			return other != null && other.Type == Type && other.Name == Name;
		}

		public override int GetHashCode()
		{
			return (Type == null ? 0 : Type.GetHashCode()) ^ (Name == null ? 0 : Name.GetHashCode());
		}
	}

	public class Locator : IReadWriteLocator
	{
		readonly Dictionary<object, object> items = new Dictionary<object, object>();

		public void Add(object key, object value)
		{
			items[key] = value;
		}
	}

	public class LifetimeContainer : ILifetimeContainer
	{
		readonly List<object> items = new List<object>();

		public void Add(object item)
		{
			items.Add(item);
		}
	}

	public class BuilderContext : IBuilderContext
	{
		public BuilderContext(IReadWriteLocator locator, ILifetimeContainer lifetime)
		{
			Locator = locator;
			Lifetime = lifetime;
		}

		public IReadWriteLocator Locator { get; private set; }
		public ILifetimeContainer Lifetime { get; private set; }
	}
}
