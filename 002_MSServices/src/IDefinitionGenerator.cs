/*
 * Writes a service definition document to a context; each implementation reports its MIME type.
 */
using System.Collections.Specialized;
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IDefinitionGenerator		
	{
		void Write(IBriteZaContext context, NameValueCollection parameters, string configFileName);
		ServiceProviderData ServiceProviderData { set;}
		string MimeType { get;}
	}
}
