using System;
using MS.Services.DefinitionGenerators;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using System.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Holds definition generator configuration settings.
	/// </summary>
	[Assembler(typeof(TypeInstantiationAssembler<IDefinitionGenerator, DefinitionGeneratorData>))]
	public  class DefinitionGeneratorData : NameTypeConfigurationElement
	{
		#region constructors

    /// <summary>
    /// Initializes an instance of the <see cref="DefinitionGeneratorData"/> class.
    /// </summary>
		public DefinitionGeneratorData() { }

		/// <summary>
		/// Initializes an instance of <see cref="DefinitionGeneratorData"/> with a name and a Type.
		/// </summary>
		/// <param name="name">The name for this <see cref="DefinitionGeneratorData"/>.</param>
		/// <param name="type">The <see cref="Type"/> that this <see cref="DefinitionGeneratorData"/> represents.</param>
		protected DefinitionGeneratorData(string name, Type type)
			: base(name, type) { }
		#endregion

		/// <summary>
		/// The base element has no MIME type or description; subclasses override these, and setters
		/// are ignored.
		/// </summary>
		public virtual string MimeType { get { return ""; } set { } }
		public virtual string Description { get { return ""; } set { } }
	}

	[Assembler(typeof(WSDLDefinitionGeneratorAssembler))]
	public class WSDLDefinitionGeneratorData : DefinitionGeneratorData
	{
		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="WSDLDefinitionGeneratorData"/> class.
		/// </summary>
		public WSDLDefinitionGeneratorData() { }

		/// <summary>
		/// Initializes an instance of <see cref="WSDLDefinitionGeneratorData"/> with a name.
		/// </summary>
		/// <param name="name">The name for this <see cref="WSDLDefinitionGeneratorData"/>.</param>
		public WSDLDefinitionGeneratorData(string name)
			: base(name, typeof(WSDLDefinitionGenerator)) { }
		#endregion

		#region DefinitionGeneratorData Implementation

		/// <summary>
		/// The value is fixed here, so any value given in configuration is ignored.
		/// </summary>
		public override string MimeType { get { return "text/xml";  } set { } }
		public override string Description { get { return "Web Service Description Language"; } set { } }


		#endregion
	}

	/// <summary>
	/// Implements the assembly of the <see cref="WSDLDefinitionGenerator"/> class
	/// behind the <see cref="WSDLDefinitionGeneratorData"/> class.
	/// </summary>
	public class WSDLDefinitionGeneratorAssembler : IAssembler<IDefinitionGenerator, DefinitionGeneratorData>
	{
		/// <summary>
		/// Assemble a <see cref="WSDLDefinitionGenerator" /> object.
		/// </summary>
		/// <param name="context">Context of the build operation.</param>
		/// <param name="objectConfiguration">The configuration object describing the object to build.</param>
		/// <param name="configurationSource">The source for configuration objects.</param>
		/// <param name="reflectionCache">The <see cref="ConfigurationReflectionCache"/> to use.</param>
		/// <returns>The assembled object.</returns>
		public IDefinitionGenerator Assemble(IBuilderContext context, DefinitionGeneratorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			WSDLDefinitionGeneratorData castedObjectConfiguration = (WSDLDefinitionGeneratorData)objectConfiguration;

			return new WSDLDefinitionGenerator(castedObjectConfiguration);
		}
	}

}
