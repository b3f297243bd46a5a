using System;
using System.Collections;
using System.Globalization;
using MS.Services.AssemblyExecutorInterface;

namespace Sample
{
	/// <summary>
	/// A user's command, named by the Assembly executor of the site's "Total" atom: reads "price" and
	/// "quantity" from the execution parameters and writes their product into "total".
	/// </summary>
	public class TotalCommand : ICommand
	{
		public void Execute(Hashtable executionCollection)
		{
			decimal price = decimal.Parse((string)executionCollection["price"], CultureInfo.InvariantCulture);
			int quantity = int.Parse((string)executionCollection["quantity"], CultureInfo.InvariantCulture);
			executionCollection["total"] = (price * quantity).ToString(CultureInfo.InvariantCulture);
		}
	}
}
