/*
 * Four parameter directions, separate from System.Data.ParameterDirection despite the shared name.
 */
namespace MS.Services
{
	public enum ParameterDirection
	{
		Input,
		Output,
		InputOutput,
		Return
	}
}
