/*
 * Holds the configuration for a validator defined by a connection string name and a stored
 * procedure name, and builds the runtime validator from it. The AssemblerAttribute ties this data
 * class to DatabaseValidatorAssembler. The configuration framework calls that assembler with the
 * deserialized element, and the assembler passes it to the DatabaseValidator constructor. Compare
 * adds one warning entry per changed property to the base comparison, using a shared stack of
 * field names as the path to each change.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using MS.Services.Validators;

namespace MS.Services.Configuration {
    // DatabaseValidatorData derived from the ValidatorData class
    [AssemblerAttribute(typeof(DatabaseValidatorAssembler))]
    public class DatabaseValidatorData : ValidatorData, IMSComparable
    {
        // Constants for property names retrieved by indexer
        private const string connectionStringNameProperty = "connectionStringName";
        /// <summary>
        /// Each key serves as both the configuration attribute name and the path segment pushed in
        /// Compare, so renaming one changes the stored attribute name as well as the reported path.
        /// </summary>
        private const string storedProcedureNameProperty = "storedProcedureName";

        // Default constructor needed for deserialization.
        public DatabaseValidatorData() {}

        // Create an instance of DatabaseValidatorData. The concrete type to create
        // is provided by the Assembler attribute.
        public DatabaseValidatorData(string name)
			: base(name, typeof(DatabaseValidator))
        {}

        // Surface connectionStringName as a configurationProperty.
        [ConfigurationProperty(connectionStringNameProperty, IsRequired=true)]
        public string ConnectionStringName {
            get { return (string)this[connectionStringNameProperty];} 
            set { this[connectionStringNameProperty] = value; }
        }

        // Surface storedProcedureName as a configurationProperty.
        [ConfigurationProperty(storedProcedureNameProperty, IsRequired=true)]
        public string StoredProcedureName {
            get { return (string)this[storedProcedureNameProperty]; } 
            set { this[storedProcedureNameProperty] = value; }
        }

        //Compare
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // Starts from the base class's differences, so entries for inherited settings come
            // first. The argument must be a DatabaseValidatorData, because with any other type the
            // as-cast yields null and the property reads below throw NullReferenceException.
            List<MSCompareItem> result = base.Compare(data, fields);
            DatabaseValidatorData newData = data as DatabaseValidatorData;
            if (this.ConnectionStringName != newData.ConnectionStringName)
            {
                // The property name stays on the stack only while the item is built and is popped
                // right after, so the stack is back at the caller's depth before the next property
                // is checked.
                fields.Push(DatabaseValidatorData.connectionStringNameProperty);
                // The other object's value is passed before this object's value. String inequality
                // is ordinal, so a change only in letter case also produces an entry.
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.ConnectionStringName, this.ConnectionStringName));
                fields.Pop();
            }

            if (this.StoredProcedureName != newData.StoredProcedureName)
            {
                fields.Push(DatabaseValidatorData.storedProcedureNameProperty);
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.StoredProcedureName, this.StoredProcedureName));
                fields.Pop();
            }
            return result;
        }

    }

    public class DatabaseValidatorAssembler : IAssembler<IValidator, ValidatorData>
    {
        public IValidator Assemble(IBuilderContext context, ValidatorData objectConfiguration, IConfigurationSource configurationSource,
            ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws InvalidCastException if the framework hands over any other
            // ValidatorData subtype.
            DatabaseValidatorData data = (DatabaseValidatorData)objectConfiguration;
            return new DatabaseValidator(data);
        }
    }
}
