/*
 * Context handed to providers, executors, generators and shields. It exposes parameters, provider,
 * authorization, service, atom and cache names, the output stream and encoding, and response
 * controls.
 */
using System.IO;
using System.Text;

namespace MS.Services
{
	public interface IBriteZaContext
	{
		IParameters Parameters {get;}
		IMSServiceProvider ServiceProvider {get;}
		IAuthorizationInfo AuthorizationInfo {get;}
		string CacheName {get;}
		string Extension {get;}
		string ServiceName {get;}
		string AtomName {get;}
		string PageName {get;}
		Stream BaseStream {get;set;}
		Encoding Encoding {get;}
		string ContentType {set;}
		void ClientExpires(int minutes);
		void AddPersistentValue(string name, string value);
		void AddEnvironmentValue(string name, string value);
		void Process();
	}
}
