/*
 * Holds a fixed list of output extension keys and, for each instance, a dictionary from key to a
 * display description. The type and its dictionary are marked obsolete.
 */
#region using SYstem namespaces

using System;
using System.Collections.Specialized;

#endregion

namespace MS.Services
{
	[Obsolete("Generators are parsed from Atom")]
	public class ExtensionHelper
	{
		public static string[] AllExtensions = { 
							"JSON",
							"REST",
							"RSS",
							"TXT",
							"WS",
							"XLS",
							"XMLRPC",
							"DL"
						   };

		/// <summary>
		/// the extension descriptions by extension key
		/// </summary>
		[Obsolete("Generators are parsed from Atom")]
		public StringDictionary Extensions = new StringDictionary();

		/// <summary>
		/// Only the first seven keys get descriptions, so DL has no entry. StringDictionary stores
		/// keys in lower case, so lookups ignore case.
		/// </summary>
		public ExtensionHelper()
		{
			Extensions.Add(AllExtensions[0], "JSON (.json)");
			Extensions.Add(AllExtensions[1], "REST (.rest)");
			Extensions.Add(AllExtensions[2], "RSS (.rss)");
			Extensions.Add(AllExtensions[3], "Text (.txt)");
			Extensions.Add(AllExtensions[4], "WebServices (.ws)");
			Extensions.Add(AllExtensions[5], "Excel (.xls)");
			Extensions.Add(AllExtensions[6], "XmlRpc (.xmlrpc)");
		}
	}
}
