using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace MS.Services.Configuration.Design
{
	/// <summary>
	/// Represents a dummy BriteZaContext to test executors in design time
	/// </summary>
	
	internal class DummyContext: IBriteZaContext
	{
		private Stream stream;
		private IParameters parameters;

		/// <summary>
		/// Initializes a new instance of <see cref="DummyContext"/>.
		/// </summary>
		/// <param name="stream"></param>
		public DummyContext(Stream stream)
		{
			this.stream = stream;
			NameValueCollection parameters = new NameValueCollection();
			parameters.Add("DummyParameterName", "Dummy Parameter Value");
			// The same collection is passed for all three sources, so each one sees the single
			// dummy entry.
			this.parameters = new ContextParameters(parameters, parameters, parameters);			
		}

		#region IBriteZaContext Members

		public IParameters Parameters
		{
			get { return parameters; }
		}

		public MS.Services.IMSServiceProvider ServiceProvider
		{
			// This throws on every read, as do AuthorizationInfo, Extension, ServiceName and
			// AtomName.
			get { throw new Exception("ServiceProivder property is not supported."); }
		}

		public MS.Services.IAuthorizationInfo AuthorizationInfo
		{
			get { throw new Exception("AuthorizationInfo property is not supported."); }
		}

		public string CacheName
		{
			// This returns an empty string rather than throwing.
			get { return ""; }
		}

		public string Extension
		{
			get { throw new Exception("Extension property is not supported."); }
		}

		public string PageName
		{
			get { throw new Exception("PageName property is not supported."); }
		}

		public string ServiceName
		{
			get { throw new Exception("ServiceName property is not supported."); }
		}

		public string AtomName
		{
			get { throw new Exception("AtomName property is not supported."); }
		}

		/// <summary>
		/// Values passed here are discarded.
		/// </summary>
		public void AddPersistentValue(string name, string value)
		{
		}

		/// <summary>
		/// Implements <see cref="IBriteZaContext.AddEnvironmentValue"/>.
		/// </summary>
		/// <param name="name">context property name</param>
		/// <param name="value">context property value</param>
		public void AddEnvironmentValue(string name, string value)
		{
		}
		#endregion

		#region IServiceContext Members

		public Stream BaseStream
		{
			get
			{
				return stream;
			}
			set
			{
				// Callers can swap in another stream, and otherwise the constructor's stream is
				// returned.
				stream = value;
			}
		}

		public Encoding Encoding
		{
			get
			{
				// The encoding is fixed at UTF-8 regardless of ContentType, whose setter ignores
				// its value.
				return Encoding.UTF8;
			}
		}

		public string ContentType
		{
			set
			{
				// nothing to do!.
			}
		}

		public void ClientExpires(int minutes)
		{
			// nothing to do
		}

		public void Process()
		{
			// This always throws, so the context cannot run a full request.
			throw new Exception("Process method is not implemented.");
		}

		#endregion
	}
}
