/*
 * Stand-in for Enterprise Library 4.x Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no
 * registry serves: the base class of log formatters, such as the project's MSExceptionLogFormatter.
 */
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
	/// <summary>Turns a log entry into the text a listener writes.</summary>
	public abstract class LogFormatter
	{
		public abstract string Format(LogEntry log);
	}
}
