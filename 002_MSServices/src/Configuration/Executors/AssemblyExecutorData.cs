/*
 * Holds the configuration for an executor that needs two required settings, an assembly name and a
 * class name. The Assembler attribute links it to AssemblyExecutorAssembler, which turns the
 * loaded data into a live AssemblyExecutor by passing the whole data object to its constructor.
 */
using System.Configuration;
using Microsoft.JScript;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;


namespace MS.Services.Configuration.Executors
{
	[Assembler(typeof(AssemblyExecutorAssembler))]
	public class AssemblyExecutorData : ExecutorData
	{
		#region Constructors
		/// <summary>
		/// 构造函数
		/// </summary>
		public AssemblyExecutorData()
		{ }

		/// <summary>
		/// 构造函数
		/// </summary>
		public AssemblyExecutorData(string name)
			: base(name, typeof(MS.Services.Executors.AssemblyExecutor))
		{ }
		#endregion

		#region Private constants
		/// <summary>
		/// These keys are both the configuration attribute names and the keys used with the base
		/// indexer, so renaming one changes the expected configuration attribute.
		/// </summary>
		private const string assemblyNameProperty = "assemblyName";
		private const string classNameProperty = "className";
		#endregion

		# region	Public Properties

		
		
		
		/// <summary>
		/// Gets and Sets the assembly name of the AssemblyExecutor
		/// </summary>
		[ConfigurationProperty(assemblyNameProperty, IsRequired = true)]
		public string AssemblyName
		{
			get
			{
				return (string)base[assemblyNameProperty];
			}
			set
			{
				base[assemblyNameProperty] = value;
			}
		}

		/// <summary>
		/// Gets and Sets the class name of the AssemblyExecutor
		/// </summary>
		[ConfigurationProperty(classNameProperty, IsRequired = true)]
		public string ClassName
		{
			get
			{
				return (string)base[classNameProperty];
			}
			set
			{
				base[classNameProperty] = value;
			}
		}
		#endregion
	}

	public class AssemblyExecutorAssembler: IAssembler<IExecutor, ExecutorData>
	{
		public IExecutor Assemble(IBuilderContext context, ExecutorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The cast throws InvalidCastException if it receives any ExecutorData that is not
			// AssemblyExecutorData.
			AssemblyExecutorData data = (AssemblyExecutorData)objectConfiguration;
			return new MS.Services.Executors.AssemblyExecutor(data);
		}
	}
}
