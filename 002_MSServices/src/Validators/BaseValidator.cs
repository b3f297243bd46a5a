using System;
using System.Xml.XPath;
using System.Web;
using MS.Services.Configuration;

namespace MS.Services.Validators
{
	/// <summary>
	/// Summary description for Validator
	/// </summary>
	abstract public class BaseValidator : IValidator, IDisposable
	{
		#region Constructor and Destructor

		/// <summary>
		/// Holds no resources, so Dispose(bool) does nothing here; subclasses override it to
		/// release their own resources.
		/// </summary>
		protected BaseValidator()
		{
		}

		~BaseValidator()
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

		protected virtual void Dispose(bool disposing)
		{
		}
		#endregion
		#region IValidator Members

		public abstract bool Validate(ParameterData parameterData, String data, string serviceName, string atomName, string cacheName);
		public abstract string GetClientSyncCode(ParameterData parameterData);
		public abstract string GetClientAsyncCode(ParameterData parameterData);
		public abstract string GetHelpHTML();

		#endregion

		/// <summary>
		/// The text inside a single-quoted script literal: a\b's gives a\\b\'s.
		/// </summary>
		protected static string ToScriptLiteral(string text)
		{
			return text.Replace("\\", "\\\\").Replace("'", "\\'");
		}
	}
}
