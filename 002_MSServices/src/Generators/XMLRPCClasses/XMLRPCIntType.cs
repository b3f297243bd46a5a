namespace MS.Services.Generators.XMLRPCClasses
{
	/// <summary>
	/// Which XML-RPC tag name is used for integers.
	/// </summary>
	public enum XMLRPCIntType
	{
		Int,
		I4
	}
}
