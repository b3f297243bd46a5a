using System;
using System.Collections;
using System.Collections.Generic;
using MS.Services.Validators;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using System.Configuration;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Holds SQL validator configuration settings.
	/// </summary>
	[Assembler(typeof(SQLValidatorAssembler))]
	public class SQLValidatorData : ValidatorData, IMSComparable
	{
		/// <summary>
		/// These keys are the attribute names in the configuration file, and they are the same ones
		/// SQLShieldData uses.
		/// </summary>
		private const string connectionStringNameProperty = "connectionStringName";
		private const string sqlProperty = "sql";

		#region constructors

		/// <summary>
		/// Initializes an instance of the <see cref="SQLValidatorData"/> class.
		/// </summary>
		public SQLValidatorData() { }

		/// <summary>
		/// Initializes an instance of <see cref="SQLValidatorData"/> with a name.
		/// </summary>
		/// <param name="name">The name for this <see cref="SQLValidatorData"/>.</param>
		public SQLValidatorData(string name)
			: base(name, typeof(SQLValidator)) { }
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
			// Differences from the base comparison come first; the two SQL properties are appended
			// after them.
			List<MSCompareItem> list = base.Compare(data, fields);

			// The target is used without a null check, so data must be an SQLValidatorData.
			SQLValidatorData target = data as SQLValidatorData;

			// Compare ConnectionStringName
			if (ConnectionStringName != target.ConnectionStringName)
			{
				fields.Push(connectionStringNameProperty);
				// Validator SQL changes are reported at Warning priority, while the same changes
				// on a shield are only Info.
				list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, target.ConnectionStringName, this.ConnectionStringName));
				fields.Pop();
			}

			// Compare SQLStatement
			if (this.SQLStatement != target.SQLStatement) 
			{
				fields.Push(sqlProperty);
				list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, target.SQLStatement, this.SQLStatement));
				fields.Pop();
			}

			return list;
		}

		#endregion
	}

	/// <summary>
	/// Implements the assembly of the <see cref="SQLValidator"/> class
	/// behind the <see cref="SQLValidatorData"/> class.
	/// </summary>
	public class SQLValidatorAssembler : IAssembler<IValidator, ValidatorData>
	{
		/// <summary>
		/// Assemble a <see cref="SQLValidator" /> object.
		/// </summary>
		/// <param name="context">Context of the build operation.</param>
		/// <param name="objectConfiguration">The configuration object describing the object to build.</param>
		/// <param name="configurationSource">The source for configuration objects.</param>
		/// <param name="reflectionCache">The <see cref="ConfigurationReflectionCache"/> to use.</param>
		/// <returns>The assembled object.</returns>
		public IValidator Assemble(IBuilderContext context, ValidatorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The cast throws if the configuration handed in is not an SQLValidatorData.
			SQLValidatorData castedObjectConfiguration = (SQLValidatorData)objectConfiguration;
			return new SQLValidator(castedObjectConfiguration);
		}
	}
}
