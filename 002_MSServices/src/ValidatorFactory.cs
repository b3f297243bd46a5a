using System;
using MS.Services.Configuration;

namespace MS.Services
{
	/// <summary>
	/// Creates the validators of a parameter by name.
	/// </summary>
	public class ValidatorFactory
	{
		/// <summary>
		/// Returns null when the parameter has no validator of that name or its type is not an
		/// IValidator. The type must have a public constructor taking its ValidatorData.
		/// </summary>
		public static IValidator CreateValidator(ParameterData parameter, string validatorName)
		{
			ValidatorData data = parameter.Validators.Get(validatorName);
			if (data == null)
				return null;

			return Activator.CreateInstance(data.Type, new object[] { data }) as IValidator;
		}
	}
}
