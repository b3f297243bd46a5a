/*
 * Data types a parameter can be declared as; String is the default.
 */
using System;

namespace MS.Services
{
	public enum ParameterTypeType
	{
		String,
		Byte,
		Int16,
		Int32,
		Int64,
		Float,
		Double,
		Decimal,
		DateTime,
		Boolean,
		Char,
		TimeStamp,
		Binary
	}
}
