using System.Collections;

namespace MS.Services.AssemblyExecutorInterface
{
	/// <summary>
	/// Implemented by a class in a user's assembly that the assembly executor loads by name. It
	/// gets the execution parameters by name and writes its output parameters back into them.
	/// </summary>
	public interface ICommand
	{
		void Execute(Hashtable executionCollection);
	}
}
