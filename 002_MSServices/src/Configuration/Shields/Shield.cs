using System;
using System.Collections.Generic;
using MS.Services.Shields;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using System.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration.Shields
{
	/// <summary>
	/// Holds shield configuration settings.
	/// </summary>
	[Assembler(typeof(TypeInstantiationAssembler<IShield, ShieldData>))]
	public class ShieldData : NameTypeConfigurationElement, IMSComparable
	{
		/// <summary>
		/// Key of the optional child collection; it must match the name given in the
		/// ConfigurationProperty attribute on Parameters.
		/// </summary>
		private const string parametersProperty = "parameters";

		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="ShieldData"/> class.
		/// </summary>
		public ShieldData() { }

		/// <summary>
		/// Initializes an instance of <see cref="ShieldData"/> with a name and a Type.
		/// </summary>
		/// <param name="name">The name for this <see cref="ShieldData"/>.</param>
		/// <param name="type">The <see cref="Type"/> that this <see cref="ShieldData"/> represents.</param>
		protected ShieldData(string name, Type type)
			: base(name, type) { }
		#endregion

		//ConfigurationElementProperty #4
		/// <summary>
		/// Defines shield parameters such as min/max value, min/max length factors,
		/// etcetera
		/// </summary>
		[ConfigurationProperty(parametersProperty, IsRequired = false)]
		public NamedElementCollection<ShieldParameterData> Parameters
		{
			get { return (NamedElementCollection<ShieldParameterData>)this[parametersProperty]; }
		}

		#region IMSComparable Implementation

		/// <summary>
		/// Builds a change list between this element and another one, with "fields" holding the
		/// path to the current node. Each Push is matched by a Pop, so the stack comes back to the
		/// caller as it went in. If data is not a ShieldData, the list is empty.
		/// </summary>
		public virtual List<MSCompareItem> Compare(Object data, Stack<String> fields)
		{
			List<MSCompareItem> results = new List<MSCompareItem>();
		
			ShieldData targetData = data as ShieldData;
			if (targetData != null)
			{
				// First pass: a parameter that exists here but not in the target gets an Info item
				// with action New.
				Parameters.ForEach(sourceParameter =>
				{
					string sourceParameterName = sourceParameter.Name;
					// The name is pushed before the item is built so the item records the full
					// path down to this parameter.
					fields.Push(sourceParameterName);

					ShieldParameterData targetParameter = targetData.Parameters.Get(sourceParameterName);
					if (targetParameter == null)
					{
						results.Add(new MSCompareItem(CompareType.ShieldParameterData, CompareAction.New, ComparePriority.Info, fields));
					}

					fields.Pop();
				});

				// Second pass: parameters found in both are compared one level deeper, and
				// parameters only in the target are reported as Remove with Warning priority.
				targetData.Parameters.ForEach(targetParameter =>
				{
					string parameterName = targetParameter.Name;
					fields.Push(parameterName);

					ShieldParameterData sourceParameter = Parameters.Get(parameterName);
					if (sourceParameter != null)
					{
						results.AddRange(sourceParameter.Compare(targetParameter, fields));
					}
					else
					{
						results.Add(new MSCompareItem(CompareType.ShieldParameterData, CompareAction.Remove, ComparePriority.Warning, fields));
					}

					fields.Pop();
				});
			}

			return results;
		}

		#endregion
	}

	/// <summary>
	/// Holds SQL shield configuration settings.
	/// </summary>
	[Assembler(typeof(SQLShieldAssembler))]
	public class SQLShieldData : ShieldData, IMSComparable
	{
		private const string connectionStringNameProperty = "connectionStringName";
		private const string sqlProperty = "sql";

		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="SQLShieldData"/> class.
		/// </summary>
		public SQLShieldData() { }

		/// <summary>
		/// Initializes an instance of <see cref="SQLShieldData"/> with a name.
		/// </summary>
		/// <param name="name">The name for this <see cref="SQLShieldData"/>.</param>
		public SQLShieldData(string name)
			: base(name, typeof(SQLShield)) { }
		#endregion

		//ConfigurationElementProperty #1
		/// <summary>
		/// Holds the name of the <see cref="Microsoft.Practices.EnterpriseLibrary.Data.ConnectionStringSettings"/> to use
		/// </summary>
		[ConfigurationProperty(connectionStringNameProperty, IsRequired = true)]
		public string ConnectionStringName
		{
			get { return (string)this[connectionStringNameProperty]; }
			set { this[connectionStringNameProperty] = value; }
		}

		//ConfigurationElementProperty #2
		/// <summary>
		/// Holds the stored procedure or SQL string
		/// </summary>
		[ConfigurationProperty(sqlProperty, IsRequired = true)]
		public string SQLStatement
		{
			get { return (string)this[sqlProperty]; }
			set { this[sqlProperty] = value; }
		}

		#region IMSComparable Implementation

		/// <summary>
		/// Compares relevant properties with those of another configuration element
		/// </summary>
		public override List<MSCompareItem> Compare(Object data, Stack<String> fields)
		{
			// The parameter differences come first; the scalar property changes are added after
			// them.
			List<MSCompareItem> list = base.Compare(data, fields);

			// The result of "as" is used without a null check, so data must be an SQLShieldData,
			// or the property reads below fail.
			SQLShieldData target = data as SQLShieldData;

			// Compare ConnectionStringName
			if (ConnectionStringName != target.ConnectionStringName)
			{
				fields.Push(connectionStringNameProperty);
				// Each change item carries the target value first and this element's value second.
				list.Add(new MSCompareItem(CompareType.ShieldData, ComparePriority.Info, fields, target.ConnectionStringName, this.ConnectionStringName));
				fields.Pop();
			}

			// Compare SQLStatement
			if (this.SQLStatement != target.SQLStatement)
			{
				fields.Push(sqlProperty);
				list.Add(new MSCompareItem(CompareType.ShieldData, ComparePriority.Info, fields, target.SQLStatement, this.SQLStatement));
				fields.Pop();
			}

			return list;
		}

		#endregion
	}

	/// <summary>
	/// Implements the assembly of the <see cref="SQLShield"/> class
	/// behind the <see cref="SQLShieldData"/> class.
	/// </summary>
	public class SQLShieldAssembler : IAssembler<IShield, ShieldData>
	{
		/// <summary>
		/// Assemble a <see cref="SQLShield" /> object.
		/// </summary>
		/// <param name="context">Context of the build operation.</param>
		/// <param name="objectConfiguration">The configuration object describing the object to build.</param>
		/// <param name="configurationSource">The source for configuration objects.</param>
		/// <param name="reflectionCache">The <see cref="ConfigurationReflectionCache"/> to use.</param>
		/// <returns>The assembled object.</returns>
		public IShield Assemble(IBuilderContext context, ShieldData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The cast throws if the configuration handed in is not an SQLShieldData.
			SQLShieldData castedObjectConfiguration = (SQLShieldData)objectConfiguration;

			return new SQLShield(castedObjectConfiguration);
		}
	}
}
