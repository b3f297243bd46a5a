/*
 * Validates parameter strings and supplies client-side sync and async code and HTML help.
 */
using MS.Services.Configuration;

namespace MS.Services
{
	public interface IValidator
	{
		bool Validate(ParameterData parameterData, string data, string serviceName, string atomName, string cacheName);
		string GetClientSyncCode(ParameterData parameterData);
		string GetClientAsyncCode(ParameterData parameterData);
		string GetHelpHTML();
	}
}
