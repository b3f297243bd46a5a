/*
 * Runs an atom against a context, sending output through the given generator.
 */
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IExecutor
	{
		string CurrentAtom {get; set;}
		string CurrentService {get; set;}
		string CurrentCache {get; set;}
		void Execute(AtomData atom, IBriteZaContext context, IGenerator generator);
	}
}
