using System;
using MS.Services.Configuration;

namespace MS.Services
{
	/// <summary>
	/// Creates the generator that writes an atom's answer.
	/// </summary>
	public class GeneratorFactory
	{
		/// <summary>
		/// The generator type must have a public constructor taking its GeneratorData. A type that
		/// is not an IGenerator is reported as GeneratorNotCreatedException.
		/// </summary>
		public static IGenerator CreateGenerator(ServiceProviderData serviceProviderData, AtomData atom, GeneratorData generatorData)
		{
			IGenerator generator = Activator.CreateInstance(generatorData.Type, new object[] { generatorData }) as IGenerator;
			if (generator == null)
				throw new GeneratorNotCreatedException(atom.Name, generatorData.Extension, null);

			generator.Atom = atom;
			generator.Service = serviceProviderData;
			return generator;
		}
	}
}
