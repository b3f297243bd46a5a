/*
 * Output extension kinds; XML serialization writes each under its own member name.
 */
using System;
using System.Security.Principal;
using System.Xml.Serialization;

namespace MS.Services
{
	[Serializable]
	public enum ExtensionType
	{
		[XmlEnum("JSON")]
		JSON,
		[XmlEnum("WS")]
		WS,
		[XmlEnum("XLS")]
		XLS,
		[XmlEnum("RSS")]
		RSS,
		[XmlEnum("TXT")]
		TXT,
		[XmlEnum("HELP")]
		HELP,
		[XmlEnum("WSDL")]
		WSDL,
		[XmlEnum("JSDL")]
		JSDL
	}
}
