/*
 * Takes the last segment of the request path, split as service.atom.extension, and hands it to an
 * MSServiceContext for processing. For "/x/Orders.List.json", extension is "json", service is
 * "Orders" and atom is "List". A segment with no dot past its first character writes no response.
 */
using System;
using System.Web;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using System.Xml.XPath;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using System.Xml.Xsl;
using System.Xml.Schema;
using MS.Services;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace MS.Services
{
	/// <summary>
	/// Summary description for HttpHandler
	/// </summary>
	public class HttpHandler : IHttpHandler
	{
		public void ProcessRequest(HttpContext context)
		{
			string service, atom, extension;

			string path = context.Request.Path;

			// Look for path delimeters
			int index = path.LastIndexOf('/');
			if (index >= 0)
			{
				path = path.Substring(index + 1);

				index = path.LastIndexOf(".");
				if (index > 0)
				{
					extension = path.Substring(index + 1);

					path = path.Substring(0, index);

					// Only the first dot splits service from atom, so "Orders.List.Item" gives
					// atom "List.Item".
					index = path.IndexOf(".");
					if (index > 0)
					{
						service = path.Substring(0, index);

						atom = path.Substring(index + 1);
					}
					else
					{
						service = path;
						atom = "";
					}

					MSServiceContext ctx = new MSServiceContext(context, null, service, atom, extension);
					ctx.Process();
				}
			}
		}

		public bool IsReusable
		{
			// False, so ASP.NET does not reuse one instance across requests.
			get { return (false); }
		}
	}
}
