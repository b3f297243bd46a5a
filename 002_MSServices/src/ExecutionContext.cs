/*
 * Runs a service atom outside a web request, from an ExecutionState given as an object, XML text
 * or a file, and keeps what was written as UTF-8 text in Output. ParseState turns the state into
 * service, atom, extension, parameter collections and, when a ticket is found or credentials are
 * supplied, authorization info. Process then writes the HELP definition for the DL extension or
 * executes the atom into a memory stream. On failure, Error swaps in a plain-text report.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography;

namespace MS.Services
{
	public class ExecutionContext : IBriteZaContext
	{
		private IMSServiceProvider serviceProvider;
		private IAuthorizationInfo authorizationInfo;
		private string serviceName;
		private string atomName;
		private string extension;
		private bool dl;
		private bool login;
		private ContextParameters parameters;
		private Stream stream;
		private ExecutionState state;
		private string output;
		private string credentialData;

		public ExecutionContext(string xml, string credentialData)
		{
			serviceProvider = BriteZaFactory.CreateServiceProvider();
			this.output = "";
			this.credentialData = "";
			this.state = (ExecutionState)(new XmlSerializer(typeof(ExecutionState))).Deserialize(XmlReader.Create(new StringReader(xml)));
			this.ParseState(credentialData);
		}

		public ExecutionContext(ExecutionState state, string credentialData)
		{
			serviceProvider = BriteZaFactory.CreateServiceProvider();
			this.output = "";
			this.credentialData = "";
			this.state = state;
			this.ParseState(credentialData);
		}

		public string Output { get { return output; } }

		public string CredentialData
		{
			get { return credentialData; }
			// Setting re-parses the whole state; a null value makes ParseState look for an
			// encrypted ticket among the parameters instead of using supplied credentials.
			set { ParseState(value); }
		}

		public string Xml
		{
			set
			{
				state = (ExecutionState)(new XmlSerializer(typeof(ExecutionState))).Deserialize(XmlReader.Create(new StringReader(value)));
				ParseState(null);
			}
		}

		public string FileName
		{
			set
			{
				using (var fileStream = new FileStream(value, FileMode.Open, FileAccess.Read))
					state = (ExecutionState)(new XmlSerializer(typeof(ExecutionState))).Deserialize(fileStream);
				ParseState(null);
			}
		}

		#region implementation IBriteZaContext

		public IAuthorizationInfo AuthorizationInfo { get { return authorizationInfo; } }

		public IParameters Parameters { get { return parameters; } }

		public IMSServiceProvider ServiceProvider { get { return serviceProvider; } }

		public string Extension { get { return extension; } }

		public string ServiceName { get { return serviceName; } }

		public string AtomName { get { return atomName; } }

		public string PageName { get { return ""; } }

		public Encoding Encoding { get { return Encoding.UTF8; } }

		public Stream BaseStream { set { stream = value; } get { return stream; } }

		public string CacheName { get { return serviceProvider.CacheManagerName; } }

		/// <summary>
		/// The content type set by generators in BaseGenerator.Start is dropped, as are the three
		/// calls below; only bytes written to BaseStream reach Output.
		/// </summary>
		public string ContentType { set { } }

		public void ClientExpires(int minutes)
		{
		}

		public void AddPersistentValue(string name, string value)
		{
		}

		public void AddEnvironmentValue(string name, string value)
		{
		}

		#endregion

		/// <summary>
		/// Each call resets Output and writes into a new MemoryStream that generators reach through
		/// BaseStream. Failures in either branch become an error report through Error instead of
		/// propagating, so Output holds either the atom's output or that report.
		/// </summary>
		public void Process()
		{
			using (stream = new MemoryStream())
			{
				output = "";
				try
				{
					serviceProvider.Service = serviceName;

					// For the DL extension the HELP definition is written; no atom is executed.
					if (dl)
						serviceProvider.GetDefinitionGenerator("HELP").Write(this, parameters.ParameterCollection, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
					else
						try
						{
							if (login)
								Error(new Exception("Login not allowed in this context!"));
							else
							{
								serviceProvider.Atom = atomName;
								serviceProvider.Execute(this);
							}
						}
						catch (Exception ex) { Error(ex); }
				}
				catch (Exception ex) { Error(ex); }

				// ToArray still returns the bytes of a closed MemoryStream. That matters because a
				// writer such as TextGenerator.End closes the stream it wrote to.
				stream.Close();
				var buffer = (stream as MemoryStream).ToArray();

				output = Encoding.UTF8.GetString(buffer);
			}
		}

		/// <summary>
		/// Rebuilds every derived field from state. A null credentialData means an encrypted ticket
		/// is looked up in the parameters and decrypted; a non-null value is encrypted to form the
		/// ticket. Authorization info is fetched only when both forms are non-empty; otherwise it
		/// is cleared along with the credential collection.
		/// </summary>
		private void ParseState(string credentialData)
		{
			serviceName = state.Service;
			atomName = state.Atom;
			extension = state.Extension.ToString();

			parameters = new ContextParameters(new NameValueCollection(), new NameValueCollection(), new NameValueCollection());

			// Parameters : I fill the dictionary manually. -- BEGIN
			FillDictionary(state.ParameterCollection, parameters.ParameterCollection);
			FillDictionary(state.PersistentCollection, parameters.PersistentCollection);
			FillDictionary(state.EnvironmentCollection, parameters.EnvironmentCollection);
			// Parameters : I fill the dictionary manually. -- END

			dl = false;

			extension = extension.ToUpper();
			switch (extension)
			{
				case "DL":
					dl = true;
					break;
			}

			login = atomName.ToUpper() == "USER";

			string machineId = parameters.PersistentCollection[Properties.Resources.MachineKeyCookieName];

			string encryptedTicket;
			string ticket;

			if (credentialData == null)
			{
				encryptedTicket = SeekTicket(parameters, Properties.Resources.CookieName);
				if (!string.IsNullOrEmpty(encryptedTicket))
					ticket = Cryptographer.DecryptSymmetric(serviceProvider.SymmetricEncryptionName, encryptedTicket);
				else
					ticket = null;
			}
			else
			{
				encryptedTicket = Cryptographer.EncryptSymmetric(serviceProvider.SymmetricEncryptionName, credentialData);
				ticket = credentialData;
			}

			if (!string.IsNullOrEmpty(encryptedTicket) && !string.IsNullOrEmpty(ticket))
			{
				this.credentialData = ticket;
				// The authorization info reads the service's settings and decrypts the ticket itself.
				serviceProvider.Service = serviceName;
				var hashtable = new Hashtable { { "MSCONTEXT", this }, { "TICKET", encryptedTicket }, { "MACHINEID", machineId } };
				authorizationInfo = serviceProvider.GetAuthorizationInfo(hashtable);

				// These are Add calls rather than sets, so a credential data key equal to
				// UserName, Password or MachineId adds a second value under that name.
				parameters.CredentialCollection.Add(CredentialValue.UserName.ToString(), authorizationInfo.UserName);
				parameters.CredentialCollection.Add(CredentialValue.Password.ToString(), authorizationInfo.Password);
				foreach (DictionaryEntry de in authorizationInfo.CredentialData)
					parameters.CredentialCollection.Add((string)de.Key, (string)de.Value);
				parameters.CredentialCollection.Add("MachineId", authorizationInfo.MachineId);
			}
			else
			{
				authorizationInfo = null;
				this.credentialData = "";
				parameters.CredentialCollection.Clear();
			}
		}

		/// <summary>
		/// Clears the target first, so the collection holds exactly the state's items; duplicate
		/// names keep all their values, because NameValueCollection.Add appends.
		/// </summary>
		private void FillDictionary(List<NameValueType> items, NameValueCollection coll)
		{
			coll.Clear();
			foreach (var nameValueType in items) coll.Add(nameValueType.Name, nameValueType.Value);
		}

		private void FillDictionary(List<NameValueType> items, System.Collections.Specialized.StringDictionary coll)
		{
			coll.Clear();
			foreach (var nameValueType in items) coll.Add(nameValueType.Name, nameValueType.Value);
		}

		/// <summary>
		/// Looks in the request parameters, then the persistent values, then the environment
		/// values. An empty value in the first two counts as absent: for example, an empty ticket
		/// parameter with a stored persistent value returns the stored value. When all three lack
		/// the name, the result is the empty string.
		/// </summary>
		internal static string SeekTicket(IParameters parameters, string name)
		{
			var result = parameters.ParameterCollection[name];
			if (string.IsNullOrEmpty(result))
			{
				result = parameters.PersistentCollection[name];
				if (string.IsNullOrEmpty(result))
				{
					result = parameters.EnvironmentCollection[name];
					if (result == null)
						return "";
				}
			}
			return result;
		}

		/// <summary>
		/// Discards anything already written and replaces the stream with a plain-text report;
		/// non-BriteZaException errors report status 500.
		/// </summary>
		private void Error(Exception ex)
		{
			stream.Close();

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

			var message = new StringBuilder();
			Exception exception = ex;

			// Messages of the whole inner-exception chain are joined, outermost first, each on its
			// own line; an error wrapping one inner exception yields two message lines.
			message.Append("\r\n" + exception.Message);

			while (exception.InnerException != null)
			{
				exception = exception.InnerException;
				message.Append("\r\n" + exception.Message);
			}

			stream = new MemoryStream();
			var buffer = Encoding.UTF8.GetBytes(string.Format("Status: {0} {1}\r\nError Id: {2}\r\nMessage: {3}", status, statusText, id, message.ToString()));
			stream.Write(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Accepts exactly two space-separated parts, the first being "Basic" and the second Base64
		/// of UTF-8 text with one colon. For example, a second part decoding to "name:secret"
		/// returns {"name", "secret"}. A secret containing a colon, bad Base64 or another scheme
		/// throws InvalidTicketException.
		/// </summary>
		internal static string[] GetHttpAuthorizationInfo(string text)
		{
			string[] infos = text.Split(' ');

			if (infos.Length == 2 && infos[0] == "Basic")
			{
				try
				{
					string keys = Encoding.UTF8.GetString(Convert.FromBase64String(infos[1]));
					if (keys != null)
					{
						var parts = keys.Split(':');
						if (parts.Length == 2)
							return parts;
						// This throw is caught just below, so a wrong part count surfaces wrapped
						// in the "Basic - Auth2:" exception.
						throw new InvalidTicketException("Basic-Auth", null);
					}
				}
				catch (Exception ex)
				{
					throw new InvalidTicketException("Basic - Auth2:", ex);
				}
			}

			throw new InvalidTicketException("Basic-Auth3", null);
		}
	}
}
