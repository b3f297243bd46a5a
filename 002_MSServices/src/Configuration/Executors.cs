using System;
using MS.Services.Executors;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using System.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Holds executor configuration settings.
	/// </summary>
	[Assembler(typeof(TypeInstantiationAssembler<IExecutor, ExecutorData>))]
	public class ExecutorData : NameTypeConfigurationElement
	{
		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="ExecutorData"/> class.
		/// </summary>
		public ExecutorData() { }

		/// <summary>
		/// Initializes an instance of <see cref="ExecutorData"/> with a name and a Type.
		/// </summary>
		/// <param name="name">The name for this <see cref="ExecutorData"/>.</param>
		/// <param name="type">The <see cref="Type"/> that this <see cref="ExecutorData"/> represents.</param>
		protected ExecutorData(string name, Type type)
			: base(name, type) { }
		#endregion
	}
}

namespace MS.Services.Configuration.Executors
{
	/// <summary>
	/// Holds XML executor configuration settings.
	/// </summary>
	[Assembler(typeof(XMLExecutorAssembler))]
	public class XMLExecutorData : ExecutorData
	{
		/// <summary>
		/// These keys are the attribute names in the configuration file; renaming one makes
		/// existing configurations unreadable.
		/// </summary>
		private const string XMLNameProperty = "XMLName";
		private const string xPathProperty = "xPath";
		/// <summary>
		/// The attribute is required, so a configuration that leaves out writeRaw fails to load
		/// rather than taking a default of false.
		/// </summary>
		private const string writeRawProperty = "writeRaw";

		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="XMLExecutorData"/> class.
		/// </summary>
		public XMLExecutorData() { }

		/// <summary>
		/// Initializes an instance of <see cref="XMLExecutorData"/> with a name.
		/// </summary>
		/// <param name="name">The name for this <see cref="XMLExecutorData"/>.</param>
		public XMLExecutorData(string name)
			: base(name, typeof(XMLExecutor)) { }
		#endregion

		//ConfigurationElementProperty #1
		/// <summary>
		/// Holds the XML name
		/// </summary>
		[ConfigurationProperty(XMLNameProperty, IsRequired = true)]
		public string XMLName
		{
			get { return (string)this[XMLNameProperty]; }
			set { this[XMLNameProperty] = value; }
		}

		//ConfigurationElementProperty #2
		/// <summary>
		/// Holds the XPath expression
		/// </summary>
		[ConfigurationProperty(xPathProperty, IsRequired = true)]
		public string XPath
		{
			get { return (string)this[xPathProperty]; }
			set { this[xPathProperty] = value; }
		}

		//ConfigurationElementProperty #3
		/// <summary>
		/// Holds whether the output is written raw
		/// </summary>
		[ConfigurationProperty(writeRawProperty, IsRequired = true)]
		public bool WriteRaw
		{
			// The cast is an unboxing cast; it relies on the configuration system having already
			// turned the attribute into a bool.
			get { return (bool)this[writeRawProperty]; }
			set { this[writeRawProperty] = value; }
		}

	}

	/// <summary>
	/// Implements the assembly of the <see cref="XMLExecutor"/> class
	/// behind the <see cref="XMLExecutorData"/> class.
	/// </summary>
	public class XMLExecutorAssembler : IAssembler<IExecutor, ExecutorData>
	{
		/// <summary>
		/// Assemble a <see cref="XMLExecutor" /> object.
		/// </summary>
		/// <param name="context">Context of the build operation.</param>
		/// <param name="objectConfiguration">The configuration object describing the object to build.</param>
		/// <param name="configurationSource">The source for configuration objects.</param>
		/// <param name="reflectionCache">The <see cref="ConfigurationReflectionCache"/> to use.</param>
		/// <returns>The assembled object.</returns>
		public IExecutor Assemble(IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			XMLExecutorData castedObjectConfiguration = (XMLExecutorData)objectConfiguration;

			return new XMLExecutor(castedObjectConfiguration);
		}
	}
}
