using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using MS.Services.Compression;
using MS.Services.Generators.XMLRPCClasses;

namespace MS.Services
{
	/// <summary>
	/// Runs one service operation for an HTTP request: the request fills the parameters, the
	/// output is gathered in memory and copied to the response when the operation ends, so an
	/// error can still replace it with the service's "Exception" atom.
	/// </summary>
	public class MSServiceContext : IBriteZaContext
	{
		private HttpContext httpContext;
		private IMSServiceProvider serviceProvider;
		private IAuthorizationInfo authorizationInfo;
		private string pageName;
		private string serviceName;
		private string atomName;
		private string extension;
		private ContextParameters parameters;
		private Stream stream;

		public MSServiceContext(HttpContext context, string pageName, string service, string atom, string extension)
		{
			this.httpContext = context;
			this.pageName = pageName;
			this.serviceProvider = BriteZaFactory.CreateServiceProvider();
			// The URL may name no service; the settings' default service answers then.
			this.serviceName = string.IsNullOrEmpty(service) ? serviceProvider.DefaultServiceName : service;
			this.atomName = atom;
			// Generators name their extensions in upper case ("JSON", "XMLRPC").
			this.extension = extension.ToUpper();
		}

		#region implementation IBriteZaContext

		public IAuthorizationInfo AuthorizationInfo { get { return authorizationInfo; } }

		public IParameters Parameters { get { return parameters; } }

		public IMSServiceProvider ServiceProvider { get { return serviceProvider; } }

		public string Extension { get { return extension; } }

		public string ServiceName { get { return serviceName; } }

		public string AtomName { get { return atomName; } }

		public string PageName { get { return pageName; } }

		/// <summary>
		/// The response's encoding, without the byte order mark the generators' writers would
		/// otherwise put before a JSON or XML document.
		/// </summary>
		public Encoding Encoding
		{
			get
			{
				Encoding encoding = httpContext.Response.ContentEncoding;
				return encoding.CodePage == Encoding.UTF8.CodePage ? new UTF8Encoding(false) : encoding;
			}
		}

		public Stream BaseStream { set { stream = value; } get { return stream; } }

		public string CacheName { get { return serviceProvider.CacheManagerName; } }

		public string ContentType { set { httpContext.Response.ContentType = value; } }

		public void ClientExpires(int minutes)
		{
			HttpCachePolicy cache = httpContext.Response.Cache;
			if (minutes > 0)
			{
				cache.SetCacheability(HttpCacheability.Public);
				cache.SetExpires(DateTime.Now.AddMinutes(minutes));
			}
			else
				cache.SetCacheability(HttpCacheability.NoCache);
		}

		public void AddPersistentValue(string name, string value)
		{
			httpContext.Response.Cookies.Add(new HttpCookie(name, value));
		}

		public void AddEnvironmentValue(string name, string value)
		{
			httpContext.Response.AppendHeader(name, value);
		}

		#endregion

		/// <summary>
		/// Every failure ends in the service's "Exception" atom, written in the caller's format
		/// with the exception's status.
		/// </summary>
		public void Process()
		{
			stream = new MemoryStream();
			try
			{
				FillParameters();
				serviceProvider.Service = serviceName;
				ReadBody();
				SetAuthorizationInfo();

				if (extension == Properties.Resources.DefinitionLanguageExtension.ToUpper())
				{
					// The definition generator is chosen by name: "Service.dl?lang=HELP".
					IDefinitionGenerator definitionGenerator = serviceProvider.GetDefinitionGenerator(parameters.ParameterCollection[Properties.Resources.RequestParameterDefinitionLanguage]);
					ContentType = definitionGenerator.MimeType;
					definitionGenerator.Write(this, parameters.ParameterCollection, Path.Combine(httpContext.Request.PhysicalApplicationPath, "web.config"));
				}
				else if (atomName.ToUpper() == "USER")
					Login();
				else
				{
					serviceProvider.Atom = atomName;
					serviceProvider.Execute(this);
				}
			}
			catch (Exception ex) { Error(ex); }

			SetCompression();
			byte[] buffer = (stream as MemoryStream).ToArray();
			// Mono's response stream refuses an empty write (a Null executor writes nothing).
			if (buffer.Length > 0)
				httpContext.Response.OutputStream.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Query string and form to parameters, headers to environment values, cookies to
		/// persistent values.
		/// </summary>
		private void FillParameters()
		{
			HttpRequest request = httpContext.Request;
			NameValueCollection cookies = new NameValueCollection();
			foreach (string name in request.Cookies.AllKeys)
				cookies.Add(name, request.Cookies[name].Value);

			parameters = new ContextParameters(new NameValueCollection(request.QueryString), new NameValueCollection(request.Headers), cookies);
			parameters.ParameterCollection.Add(request.Form);
		}

		/// <summary>
		/// A body posted to ".xmlrpc" is a methodCall, one posted to ".ws" a SOAP envelope: both
		/// name the atom and carry its parameters.
		/// </summary>
		private void ReadBody()
		{
			HttpRequest request = httpContext.Request;
			if (request.HttpMethod != "POST" || request.ContentLength == 0 || request.Form.Count > 0)
				return;

			if (extension == Properties.Resources.XMLRPCExtension)
			{
				XMLRPCRequestBuilder builder = new XMLRPCRequestBuilder(new XmlTextReader(request.InputStream));
				atomName = builder.MethodName;
				try
				{
					serviceProvider.Atom = atomName;
				}
				catch (AtomNotFoundException ex)
				{
					throw new XMLRPCInvalidMethodNameException(atomName, ex);
				}
				// ServiceProvider renames the values by position from the first one, so P0..Pn go
				// before the query string's values (a ticket there is read before that).
				NameValueCollection query = new NameValueCollection(parameters.ParameterCollection);
				parameters.ParameterCollection.Clear();
				parameters.ParameterCollection.Add(builder.Parameters);
				parameters.ParameterCollection.Add(query);
			}
			else if (extension == "WS")
				ReadSOAPEnvelope(request.InputStream);
		}

		/// <summary>
		/// The operation is the first element of the Body, its child elements the parameters:
		/// &lt;soap:Body&gt;&lt;m:GetProduct&gt;&lt;m:Id&gt;1&lt;/m:Id&gt;&lt;/m:GetProduct&gt;.
		/// </summary>
		private void ReadSOAPEnvelope(Stream input)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.Load(input);
			}
			catch (XmlException ex)
			{
				throw new XmlParseException(ex.Message, ex.LineNumber, ex.LinePosition, ex);
			}

			XmlElement envelope = document.DocumentElement;
			XmlElement body = null;
			if (envelope.LocalName == "Envelope")
				foreach (XmlNode node in envelope.ChildNodes)
					if (node is XmlElement && node.LocalName == "Body")
						body = (XmlElement)node;

			XmlElement operation = null;
			if (body != null)
				foreach (XmlNode node in body.ChildNodes)
					if (operation == null && node is XmlElement)
						operation = (XmlElement)node;

			if (operation == null)
				throw new NotValidSOAPRequestException(null);

			atomName = operation.LocalName;
			foreach (XmlNode node in operation.ChildNodes)
				if (node is XmlElement)
					parameters.ParameterCollection[node.LocalName] = node.InnerText;
		}

		/// <summary>
		/// The ticket travels in a parameter, cookie or header; with Basic authentication the
		/// user name and password come from the Authorization header and are checked at once.
		/// </summary>
		private void SetAuthorizationInfo()
		{
			Hashtable hashtable = new Hashtable { { "MSCONTEXT", this }, { "HTTPCONTEXT", httpContext },
				{ "TICKET", ExecutionContext.SeekTicket(parameters, Properties.Resources.CookieName) },
				{ "MACHINEID", parameters.PersistentCollection[Properties.Resources.MachineKeyCookieName] } };

			string authorization = parameters.EnvironmentCollection["Authorization"];
			bool basicAuth = serviceProvider.UseBasicAuthentication && !string.IsNullOrEmpty(authorization);
			if (basicAuth)
			{
				string[] keys = ExecutionContext.GetHttpAuthorizationInfo(authorization);
				hashtable.Add("NAME", keys[0]);
				hashtable.Add("PASSWORD", keys[1]);
			}
			else if (atomName.ToUpper() == "USER")
			{
				hashtable.Add("NAME", parameters.ParameterCollection["Name"]);
				hashtable.Add("PASSWORD", parameters.ParameterCollection["Password"]);
			}

			authorizationInfo = serviceProvider.GetAuthorizationInfo(hashtable);
			if (basicAuth)
				serviceProvider.Login(this);

			if (authorizationInfo.Authorized)
			{
				parameters.CredentialCollection.Add(CredentialValue.UserName.ToString(), authorizationInfo.UserName);
				parameters.CredentialCollection.Add(CredentialValue.Password.ToString(), authorizationInfo.Password);
				if (authorizationInfo.CredentialData != null)
					foreach (DictionaryEntry de in authorizationInfo.CredentialData)
						parameters.CredentialCollection.Add((string)de.Key, (string)de.Value);
				parameters.CredentialCollection.Add("MachineId", authorizationInfo.MachineId);
			}
		}

		/// <summary>
		/// The "User" atom takes Name and Password and answers the ticket.
		/// </summary>
		private void Login()
		{
			if (string.IsNullOrEmpty(authorizationInfo.UserName) || string.IsNullOrEmpty(authorizationInfo.Password))
				throw new InvalidLoginParametersException(null);
			serviceProvider.Atom = atomName;
			serviceProvider.Login(this);
			serviceProvider.WriteTicket(this, authorizationInfo.GetTicket());
		}

		/// <summary>
		/// Only when the settings enable compression and the client accepts gzip or deflate.
		/// </summary>
		private void SetCompression()
		{
			string accept = httpContext.Request.Headers["Accept-Encoding"];
			if (!serviceProvider.EnableCompression || accept == null)
				return;

			HttpResponse response = httpContext.Response;
			HttpCompressingFilter filter = null;
			if (accept.Contains("gzip"))
				filter = new GZipFilter(response.Filter);
			else if (accept.Contains("deflate"))
				filter = new DeflateFilter(response.Filter);
			if (filter != null)
			{
				response.Filter = filter;
				response.AppendHeader("Content-Encoding", filter.NameOfContentEncoding);
			}
		}

		/// <summary>
		/// Discards anything already written and lets the service's "Exception" atom answer; when
		/// even that fails (no such service), a plain-text report is written.
		/// </summary>
		private void Error(Exception ex)
		{
			int status = 500;
			string id = "FF:FF:FF";
			string statusText = "NotBriteZaException";

			if (ex is BriteZaException)
			{
				var briteZaException = ex as BriteZaException;
				status = briteZaException.Status;
				statusText = briteZaException.StatusText;
				id = briteZaException.Id;
			}
			httpContext.Response.StatusCode = status;
			httpContext.Response.StatusDescription = statusText;

			try
			{
				stream = new MemoryStream();
				serviceProvider.WriteException(this, ex);
			}
			catch (Exception)
			{
				stream = new MemoryStream();
				ContentType = "text/plain";
				var buffer = Encoding.GetBytes(string.Format("Status: {0} {1}\r\nError Id: {2}\r\nMessage: {3}", status, statusText, id, ex.Message));
				stream.Write(buffer, 0, buffer.Length);
			}
		}

	}
}
