/*
 * Severity levels for compare items; JSONGeneratorData reports differences as Info.
 */
namespace MS.Services
{
	public enum ComparePriority
	{
		Info,
		Warning,
		Blocking
	}
}
