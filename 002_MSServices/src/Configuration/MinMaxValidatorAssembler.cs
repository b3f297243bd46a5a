using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

using MS.Services.Validators;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Represents the assembler for <see cref="MinMaxValidatorData"/>.
	/// </summary>
	public class MinMaxValidatorAssembler : IAssembler<IValidator, ValidatorData>
	{
		#region IAssembler Members

		/// <summary>
		/// <para>Assemble an <see cref="IValidator"/> object from an <see cref="MinMaxValidatorData"/> configuration object.</para>
		/// </summary>
		/// <param name="context">The <see cref="IBuilderContext"/> that represents the current building process.</param>
		/// <param name="objectConfiguration">The <see cref="MinMaxValidatorData"/> object to assemble.</param>
		/// <param name="configurationSource">The <see cref="IConfigurationSource"/> the configuration objects are stored in.</param>
		/// <param name="reflectionCache">The <see cref="ConfigurationReflectionCache"/> to use for reflection.</param>
		/// <returns>An <see cref="IValidator"/> object.</returns>
		public IValidator Assemble(IBuilderContext context, ValidatorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The direct cast throws InvalidCastException if this assembler is attached to any
			// other ValidatorData type.
			MinMaxValidatorData castedObjectConfiguration = (MinMaxValidatorData)objectConfiguration;

			// The validator gets the whole configuration entry and reads Min and Max from it
			// itself.
			return new MinMaxValidator(castedObjectConfiguration);
		}

		#endregion
	}
}
