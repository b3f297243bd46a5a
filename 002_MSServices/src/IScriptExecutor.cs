/*
 * Script-based executor contract with the same Execute signature as IExecutor.
 */
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IScriptExecutor
	{
		void Execute(AtomData atom, IBriteZaContext context, IGenerator generator);
	}
}
