using System;
using System.IO;
using System.Web;
using System.Security;
using System.Text;
using CYVALIX.EnterpriseLibrary.XSLTManager;
using System.Xml.XPath;
using System.Collections.Specialized;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Security.Cryptography;

namespace MS.Services.DefinitionGenerators
{
  /// <summary>
	/// Base class for definition generators
	/// </summary>
	public abstract class BaseDefinitionGenerator : MS.Services.IDefinitionGenerator, IDisposable
	{
    private readonly string mimeType;
    private StreamWriter streamWriter;
    private ServiceProviderData serviceProviderData;

    protected StreamWriter StreamWriter { get { return streamWriter; } }

		#region Constructor and Destructor

    protected BaseDefinitionGenerator(DefinitionGeneratorData data)
		{
      this.mimeType = data.MimeType;
		}

		~BaseDefinitionGenerator()
		{
			// Do not re-create Dispose clean-up code here. 
			Dispose(false);
		}

		#endregion

		#region IDisposable interface

		/// <summary>
		/// Implements the Dispose behavior of this object
		/// </summary>
		/// <remarks>
		/// Do not change this code. Put cleanup code in Dispose(bool disposing).
		/// </remarks>
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing).
			Dispose(true);
			// avoid finalization due to the call to Dispose.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the writer created in Write is closed. If Write was never called, nothing is
		/// closed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (streamWriter != null)
				streamWriter.Close();
		}
		#endregion

		#region IDefinitionGenerator Implementation

		/// <summary>
		/// Derived classes should call this first, since it sets up the writer they use through
		/// StreamWriter. The writer wraps the context stream, so closing it on dispose also closes
		/// that stream.
		/// </summary>
		public virtual void Write(IBriteZaContext context, NameValueCollection parameters, String configFileName)
		{
			streamWriter = new StreamWriter(context.BaseStream, context.Encoding);
		}

		public ServiceProviderData ServiceProviderData { get => serviceProviderData; set => serviceProviderData = value; }

		public string MimeType { get { return mimeType;  } }

		#endregion
	}
}
