/*
 * Seven RSS item fields in lowercase, so ToString gives the lowercase name.
 */
namespace MS.Services
{
	public enum RSSItemField
	{
		title,
		description,
		category,
		author,
		link,
		guid,
		date
	}
}
