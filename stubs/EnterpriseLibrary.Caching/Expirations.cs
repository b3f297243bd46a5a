/*
 * Stand-in for Enterprise Library 4.x Caching expirations (Microsoft.Practices.EnterpriseLibrary.Caching),
 * which no registry serves. Written from the callers in this repository: an item expires after a time
 * without use, at a time from now, never, or when a file changes.
 */
using System;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
	/// <summary>Expires once the item has not been read for the given time.</summary>
	public class SlidingTime : ICacheItemExpiration
	{
		readonly TimeSpan itemSlidingExpiration;
		DateTime lastUsed = DateTime.UtcNow;

		public SlidingTime(TimeSpan slidingExpiration)
		{
			itemSlidingExpiration = slidingExpiration;
		}

		public bool HasExpired()
		{
			return DateTime.UtcNow - lastUsed >= itemSlidingExpiration;
		}

		public void Notify()
		{
			lastUsed = DateTime.UtcNow;
		}
	}

	/// <summary>Expires the given time after it was made.</summary>
	public class AbsoluteTime : ICacheItemExpiration
	{
		readonly DateTime absoluteExpirationTime;

		public AbsoluteTime(TimeSpan timeFromNow)
		{
			absoluteExpirationTime = DateTime.UtcNow + timeFromNow;
		}

		public bool HasExpired()
		{
			return DateTime.UtcNow >= absoluteExpirationTime;
		}

		public void Notify()
		{
		}
	}

	public class NeverExpired : ICacheItemExpiration
	{
		public bool HasExpired()
		{
			return false;
		}

		public void Notify()
		{
		}
	}

	/// <summary>Expires when the file is written to, replaced or deleted after the dependency was made.</summary>
	public class FileDependency : ICacheItemExpiration
	{
		readonly string dependencyFileName;
		readonly DateTime lastModifiedTime;

		public FileDependency(string fullFileName)
		{
			dependencyFileName = Path.GetFullPath(fullFileName);
			if (!File.Exists(dependencyFileName))
				throw new FileNotFoundException("The file of a file dependency does not exist.", dependencyFileName);
			lastModifiedTime = File.GetLastWriteTimeUtc(dependencyFileName);
		}

		public bool HasExpired()
		{
			return !File.Exists(dependencyFileName) || File.GetLastWriteTimeUtc(dependencyFileName) != lastModifiedTime;
		}

		public void Notify()
		{
		}
	}
}
