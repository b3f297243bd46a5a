/*
 * Stand-in for Enterprise Library 4.x Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no
 * registry serves. Written from the callers in this repository: log entries, written to the listeners
 * of their categories in the application's loggingConfiguration section; categories that the section
 * does not list are not logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
	public class LogEntry
	{
		public LogEntry()
		{
			Categories = new List<string>();
			ExtendedProperties = new Dictionary<string, object>();
			TimeStamp = DateTime.UtcNow;
			MachineName = Environment.MachineName;
		}

		public ICollection<string> Categories { get; private set; }
		public IDictionary<string, object> ExtendedProperties { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }

		/// <summary>When the entry was made, in UTC.</summary>
		public DateTime TimeStamp { get; private set; }
		public string MachineName { get; private set; }
	}

	public static class Logger
	{
		static readonly object fileLock = new object();

		/// <summary>Whether the application's configuration has a logging section that is enabled.</summary>
		public static bool IsLoggingEnabled()
		{
			LoggingSettings settings = new SystemConfigurationSource().GetSection(LoggingSettings.SectionName) as LoggingSettings;
			return settings != null && settings.Enabled;
		}

		public static void Write(LogEntry log)
		{
			LoggingSettings settings = SettingsLookup.GetSection<LoggingSettings>(new SystemConfigurationSource(), LoggingSettings.SectionName);
			if (!settings.Enabled)
				return;
			foreach (string category in log.Categories)
			{
				TraceSourceData source = settings.TraceSources.Get(category);
				if (source == null)
					continue;
				foreach (TraceListenerReferenceData reference in source.TraceListeners)
				{
					FlatFileTraceListenerData listener = SettingsLookup.GetNamed(settings.TraceListeners, reference.Name, LoggingSettings.SectionName);
					string text = log.Message;
					if (!string.IsNullOrEmpty(listener.Formatter))
						text = CreateFormatter(SettingsLookup.GetNamed(settings.Formatters, listener.Formatter, LoggingSettings.SectionName)).Format(log);
					string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, listener.FileName);
					lock (fileLock)
						File.AppendAllText(path, text + Environment.NewLine);
				}
			}
		}

		static LogFormatter CreateFormatter(FormatterData data)
		{
			ICustomProviderData custom = data as ICustomProviderData;
			return custom != null
				? (LogFormatter)Activator.CreateInstance(data.Type, custom.Attributes)
				: (LogFormatter)Activator.CreateInstance(data.Type);
		}
	}
}
