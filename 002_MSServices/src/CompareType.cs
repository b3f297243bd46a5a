/*
 * Identifies the configuration section a compare item came from; JSON generator differences use
 * GeneratorData.
 */
namespace MS.Services
{
	public enum CompareType
	{
		BriteZaSettings,
		ServiceProviderData,
		ShieldData,
		ShieldParameterData,
		AtomData,
		AtomCachingData,
		ParameterData,
		ShieldLinkData,
		ShieldLinkParameterData,
		GeneratorData,
		RSSFieldMappingData,
		ValidatorData
	}
}
