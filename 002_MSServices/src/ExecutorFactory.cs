/*
 * Builds an atom's executor by reflection, passing its ExecutorData to the configured type's
 * constructor.
 */
using System;
using MS.Services.Configuration;

namespace MS.Services
{
	public class ExecutorFactory
	{
		public static IExecutor CreateExecutor(AtomData atom)
		{
			ExecutorData data = atom.ExecutorData;

			return Activator.CreateInstance(data.Type, new object[] { data }) as IExecutor;
		}
	}
}
