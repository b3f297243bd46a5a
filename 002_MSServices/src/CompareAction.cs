/*
 * Three actions a compare item may carry: Change, New, Remove.
 */
namespace MS.Services
{
	public enum CompareAction
	{
		Change,
		New,
		Remove
	}
}
