/*
 * Configuration element for a database shield, adding a required connection string name and stored
 * procedure name ("spName") to the base shield settings. It comes with the assembler that turns it
 * into a DatabaseShield. Compare extends the base comparison with these two attributes, so
 * configuration differences can be listed field by field.
 */
using System.Configuration;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;

using MS.Services.Shields;

namespace MS.Services.Configuration.Shields
{
	[Assembler(typeof(DatabaseShieldAssembler))]
	public class DatabaseShieldData : ShieldData, IMSComparable
	{
		private const string connectionStringNameProperty = "connectionStringName";
		private const string storedProcedureNameProperty = "spName";

		public DatabaseShieldData()
		{
		}

		public DatabaseShieldData(string name)
			: base(name, typeof(DatabaseShield))
		{
		}

		[ConfigurationProperty(connectionStringNameProperty, IsRequired = true)]
		public string ConnectionStringName
		{
			get { return (string)base[connectionStringNameProperty]; }
			set { base[connectionStringNameProperty] = value; }
		}

		[ConfigurationProperty(storedProcedureNameProperty, IsRequired = true)]
		public string StoredProcedureName
		{
			get { return (string)base[storedProcedureNameProperty]; }
			set { base[storedProcedureNameProperty] = value; }
		}

		/// <summary>
		/// Entries from the base comparison come first, then one Info entry per differing
		/// attribute, connection string before stored procedure. Both properties of target are read
		/// without a type check, so data is expected to be a DatabaseShieldData.
		/// </summary>
		public override List<MSCompareItem> Compare(object data, Stack<string> fields)
		{
			var list = base.Compare(data, fields);
			DatabaseShieldData target = data as DatabaseShieldData;

			if (ConnectionStringName != target.ConnectionStringName)
			{
				// Pushing the key and popping it after the item is added leaves the field path as
				// the caller gave it.
				fields.Push(connectionStringNameProperty);
				list.Add(new MSCompareItem(CompareType.ShieldData, ComparePriority.Info, fields, target.ConnectionStringName, ConnectionStringName));
				fields.Pop();
			}

			if (StoredProcedureName != target.StoredProcedureName)
			{
				fields.Push(storedProcedureNameProperty);
				list.Add(new MSCompareItem(CompareType.ShieldData, ComparePriority.Info, fields, target.StoredProcedureName, StoredProcedureName));
				fields.Pop();
			}

			return list;
		}
	}

	public class DatabaseShieldAssembler : IAssembler<IShield, ShieldData>
	{
		public IShield Assemble(IBuilderContext context, ShieldData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The explicit cast throws InvalidCastException for a ShieldData that is not a
			// DatabaseShieldData.
			DatabaseShieldData shieldData = (DatabaseShieldData)objectConfiguration;
			return new DatabaseShield(shieldData);
		}
	}

}
