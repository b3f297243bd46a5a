/*
 * Holds the configuration for a validator whose logic is source code in a chosen language plus a
 * references string. The assembler named in AssemblerAttribute turns it into a
 * DotNetScriptValidator. The class also implements IDotNetCodeData, exposing Code, Language and
 * References through that interface. Compare adds one warning per changed property on top of the
 * base class's differences. For each entry it pushes the property name onto the shared field path
 * while the entry is built and pops it afterwards.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Configuration;
using MS.Services.Validators;

namespace MS.Services.Configuration {
    // DotNetScriptValidatorData derived from the ValidatorData class
    [AssemblerAttribute(typeof(DotNetScriptValidatorAssembler))]
    public class DotNetScriptValidatorData : ValidatorData, IDotNetCodeData, IMSComparable
    {
        // Constants for property names retrieved by indexer
        private const string codeProperty = "code";
        private const string languageProperty = "language";
        /// <summary>
        /// All three keys are marked required, so the configuration system rejects an element that
        /// lacks any of them when it is loaded.
        /// </summary>
        private const string referencesProperty = "references";
        

        // Default constructor needed for deserialization.
        public DotNetScriptValidatorData() {}

        // Create an instance of DotNetScriptValidatorData. The concrete type to create
        // is provided by the Assembler attribute.
        public DotNetScriptValidatorData(string name)
			: base(name, typeof(DotNetScriptValidator))
        {}

        // Surface code as a configurationProperty.
        [ConfigurationProperty(codeProperty, IsRequired=true)]
        public string Code {
            get { return (string)this[codeProperty];} 
            set { this[codeProperty] = value; }
        }

        // Surface language as a configurationProperty.
        // Note that enums are serialized as strings.
        [ConfigurationProperty(languageProperty, IsRequired=true)]
        public LanguageEnum Language {
            // The configuration system converts the stored text to LanguageEnum from the
            // property's type, so the attribute must match one of the enum's member names.
            get { return (LanguageEnum)this[languageProperty]; } 
            set { this[languageProperty] = value; }
        }

        [ConfigurationProperty(referencesProperty, IsRequired = true)]
        public string References
        {
            get { return (string)this[referencesProperty]; }
            set { this[referencesProperty] = value; }
        }

        //Compare
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> result = base.Compare(data, fields);
            // data must be a DotNetScriptValidatorData; with any other type the as-cast gives null
            // and the first property read throws NullReferenceException.
            DotNetScriptValidatorData newData = data as DotNetScriptValidatorData;
            if (this.Language != newData.Language)
            {
                fields.Push(DotNetScriptValidatorData.languageProperty);
                // Enum values are reported by name through ToString, so two different LanguageEnum
                // members appear as their member names rather than as numbers.
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.Language.ToString(), this.Language.ToString()));
                fields.Pop();
            }

            if (this.Code != newData.Code)
            {
                fields.Push(DotNetScriptValidatorData.codeProperty);
                // Unlike the other properties, a change in the code text is reported with fixed
                // placeholder labels. The item therefore records only that the code changed, not
                // the code itself.
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, "<OldCode>", "<NewCode>"));
                fields.Pop();
            }

            if (this.References != newData.References)
            {
                fields.Push(DotNetScriptValidatorData.referencesProperty);
                // References are compared as one whole string, so the same references in a
                // different order or with different spacing still count as a change.
                result.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, newData.References, this.References));
                fields.Pop();
            }

            return result;
        }
    }

    public class DotNetScriptValidatorAssembler : IAssembler<IValidator, ValidatorData>
    {
        public IValidator Assemble(IBuilderContext context, ValidatorData objectConfiguration, IConfigurationSource configurationSource,
            ConfigurationReflectionCache reflectionCache)
        {
            // Throws InvalidCastException if the supplied configuration is any other ValidatorData
            // subtype.
            DotNetScriptValidatorData data = (DotNetScriptValidatorData)objectConfiguration;
            return new DotNetScriptValidator(data);
        }
    }

}
