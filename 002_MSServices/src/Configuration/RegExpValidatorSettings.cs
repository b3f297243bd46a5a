/*
 * Configuration element for a regular-expression validator: it stores a pattern and RegexOptions
 * as attributes and reports how they differ from another element. The assembler named in its
 * attribute turns it into a RegExpValidator.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Validators;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using System.Collections.Generic;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Enterprise Library's object builder reads this attribute to pick RegExpValidatorAssembler
    /// when building an IValidator from this data.
    /// </summary>
    [AssemblerAttribute(typeof(RegExpValidatorAssembler))]
    public class RegExpValidatorData : ValidatorData, IMSComparable
    {
        const String regExpProperty = "regExp";
        const String regExpOptionsProperty = "regExpOptions";

        public RegExpValidatorData() {}

        /// <summary>
        /// Names RegExpValidator as the type this element configures.
        /// </summary>
        public RegExpValidatorData(string name)
            : base(name, typeof(RegExpValidator))
        { }

        [ConfigurationProperty(regExpProperty, IsRequired=false)]
        public String RegExp
        {
            get { return (String)this[regExpProperty]; }
            set { this[regExpProperty] = value; }
        }

        [ConfigurationProperty(regExpOptionsProperty, IsRequired=false)]
        public RegexOptions RegExpOptions
        {
            get { return (RegexOptions)this[regExpOptionsProperty]; }
            set { this[regExpOptionsProperty] = value; }
        }

        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> list = base.Compare(data, fields);

            RegExpValidatorData targetValidatorData = data as RegExpValidatorData;

            if (RegExp != targetValidatorData.RegExp)
            {
                // The attribute name is pushed so the item's path ends at regExp, and the target's
                // value is passed before this element's value. The Pop restores the caller's
                // stack.
                fields.Push(regExpProperty);
                list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, targetValidatorData.RegExp, RegExp));
                fields.Pop();
            }

            // Options compare as flag values and are reported as enum text, for example
            // "IgnoreCase, Multiline" when both flags are set.
            if (RegExpOptions != targetValidatorData.RegExpOptions)
            {
                fields.Push(regExpOptionsProperty);
                list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, targetValidatorData.RegExpOptions.ToString(), RegExpOptions.ToString()));
                fields.Pop();
            }

            return list;
        }
    }

    /// <summary>
    /// This class knows how to build the validator.
    /// </summary>
    public class RegExpValidatorAssembler : IAssembler<IValidator, ValidatorData>
    {
        public IValidator Assemble(IBuilderContext context,
                                        ValidatorData objectConfiguration,
                                        IConfigurationSource configurationSource,
                                        ConfigurationReflectionCache reflectionCache)
        {
            // A direct cast, so any other ValidatorData type throws InvalidCastException.
            RegExpValidatorData data = (RegExpValidatorData)objectConfiguration;

            return new RegExpValidator(data);
        }
    }
}
