/*
 * Compares this configuration object with another and collects the differences under a stack of
 * field names.
 */
using System.Collections.Generic;
using System;

namespace MS.Services.Configuration
{
	public interface IMSComparable
	{
		List<MSCompareItem> Compare(Object data, Stack<string> fields);
	}
}
