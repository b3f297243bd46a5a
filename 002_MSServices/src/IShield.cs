/*
 * Shield contract: Protect receives jagged parameter arrays plus service, atom, shield and cache
 * names, and Parameters exposes the configured shield parameters.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IShield
	{
		void Protect(string[][] parameters, string serviceName, string atomName, string shieldName, string cacheName, IBriteZaContext context);
		NamedElementCollection<ShieldParameterData> Parameters {get;}
	}
}
