/*
 * Protects using a string dictionary of parameters and the context.
 */
using System.Collections.Specialized;
using System.Configuration.Provider;

namespace MS.Services
{
	public interface IScriptShield
	{
		void Protect(StringDictionary parameters, IBriteZaContext context);
	}
}
