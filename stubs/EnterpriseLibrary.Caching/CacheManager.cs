/*
 * Stand-in for Enterprise Library 4.x Caching (Microsoft.Practices.EnterpriseLibrary.Caching), which no
 * registry serves. Written from the callers in this repository: in-memory cache managers, one per name
 * configured in the application's cachingConfiguration section and shared by all its callers, whose
 * items leave the cache when one of their expirations says so.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
	public interface ICacheManager
	{
		void Add(string key, object value);
		void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations);
		bool Contains(string key);
		object this[string key] { get; }
		void Remove(string key);
	}

	/// <summary>Decides when a cached item leaves the cache.</summary>
	public interface ICacheItemExpiration
	{
		bool HasExpired();

		/// <summary>Tells the expiration that its item was read.</summary>
		void Notify();
	}

	/// <summary>Called for an item that leaves the cache; the callers here pass none.</summary>
	public interface ICacheItemRefreshAction
	{
	}

	public enum CacheItemPriority
	{
		Normal
	}

	public static class CacheFactory
	{
		static readonly Dictionary<string, CacheManager> managers = new Dictionary<string, CacheManager>();

		/// <summary>The cache manager of that name in the application's caching configuration.</summary>
		public static ICacheManager GetCacheManager(string cacheManagerName)
		{
			lock (managers)
			{
				CacheManager manager;
				if (cacheManagerName == null || !managers.TryGetValue(cacheManagerName, out manager))
				{
					CacheManagerSettings settings = SettingsLookup.GetSection<CacheManagerSettings>(
						new SystemConfigurationSource(), CacheManagerSettings.SectionName);
					SettingsLookup.GetNamed(settings.CacheManagers, cacheManagerName, CacheManagerSettings.SectionName);
					manager = new CacheManager();
					managers.Add(cacheManagerName, manager);
				}
				return manager;
			}
		}
	}

	/// <summary>
	/// Items in memory. An item is dropped when it is looked up, or when items are added, once one of
	/// its expirations has expired.
	/// </summary>
	public class CacheManager : ICacheManager
	{
		static readonly TimeSpan sweepInterval = TimeSpan.FromMinutes(1);
		readonly Dictionary<string, ICacheItemExpiration[]> expirations = new Dictionary<string, ICacheItemExpiration[]>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		DateTime nextSweep = DateTime.UtcNow + sweepInterval;

		public void Add(string key, object value)
		{
			Add(key, value, CacheItemPriority.Normal, null);
		}

		public void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
		{
			lock (values)
			{
				values[key] = value;
				this.expirations[key] = expirations ?? new ICacheItemExpiration[0];
				if (DateTime.UtcNow >= nextSweep)
				{
					foreach (string stale in new List<string>(values.Keys))
						RemoveIfExpired(stale);
					nextSweep = DateTime.UtcNow + sweepInterval;
				}
			}
		}

		public bool Contains(string key)
		{
			lock (values)
				return values.ContainsKey(key) && !RemoveIfExpired(key);
		}

		/// <summary>The item's value, or null when there is none; reading it counts as a use.</summary>
		public object this[string key]
		{
			get
			{
				lock (values)
				{
					if (!values.ContainsKey(key) || RemoveIfExpired(key))
						return null;
					foreach (ICacheItemExpiration expiration in expirations[key])
						expiration.Notify();
					return values[key];
				}
			}
		}

		public void Remove(string key)
		{
			lock (values)
			{
				values.Remove(key);
				expirations.Remove(key);
			}
		}

		bool RemoveIfExpired(string key)
		{
			foreach (ICacheItemExpiration expiration in expirations[key])
			{
				if (expiration.HasExpired())
				{
					Remove(key);
					return true;
				}
			}
			return false;
		}
	}
}
