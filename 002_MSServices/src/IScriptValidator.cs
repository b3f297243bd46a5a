/*
 * Validates a string against a parameter's configuration, returning true or false.
 */
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IScriptValidator
	{
		bool Validate(ParameterData parameterData, string data);
	}
}
