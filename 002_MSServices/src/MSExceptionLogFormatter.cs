/*
 * Formats a log entry as an indented XML document whose Request root holds the title, timestamp,
 * machine name and one node per extended property. A key containing a dot becomes an element named
 * by the part before the first dot, with Name and Value attributes. Other keys become plain
 * elements, skipped when their value is null. For example, key "Param.id" with value 5 gives a
 * Param element with Name "id" and Value "5".
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Xml;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace MS.Services
{
	[ConfigurationElementType(typeof(CustomFormatterData))]
	public class MSExceptionLogFormatter : LogFormatter
	{

		public MSExceptionLogFormatter(NameValueCollection attributes)
		{
		}

		public override string Format(LogEntry log)
		{
			var extendedProperties = log.ExtendedProperties;
			StringBuilder dataString = new StringBuilder();

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = Encoding.UTF8;

			XmlWriter xmlWriter = XmlWriter.Create(dataString, settings);

			if (xmlWriter == null)
				return "";

			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteStartElement("Request");

			xmlWriter.WriteElementString("Title", log.Title);
			xmlWriter.WriteElementString("TimeStamp", log.TimeStamp.ToString());
			xmlWriter.WriteElementString("Machine", log.MachineName);

			foreach (var keyvalue in extendedProperties)
			{
				// Only the first dot splits, so "A.b.c" gives element A with Name "b.c". The
				// prefix, or the whole key when there is no dot, is used as an element name, so it
				// must be a valid XML name.
				int dot = keyvalue.Key.IndexOf('.');

				if (dot > -1)
				{
					xmlWriter.WriteStartElement(keyvalue.Key.Substring(0, dot));
					xmlWriter.WriteAttributeString("Name", keyvalue.Key.Substring(dot + 1));
					// A null value is written as an empty one.
					xmlWriter.WriteAttributeString("Value", Convert.ToString(keyvalue.Value));
					xmlWriter.WriteEndElement();
				}
				else
					if (keyvalue.Value != null)
						xmlWriter.WriteElementString(keyvalue.Key, keyvalue.Value.ToString());
			}

			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
			xmlWriter.Flush();
			xmlWriter.Close();

			return dataString.ToString();
		}
	}
}
