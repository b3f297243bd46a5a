/*
 * Configuration element for ListValidator. It holds a required list attribute and two optional
 * flags, trimLeadingSpaces and caseSensitive, all read and written through the element indexer.
 * Compare extends the base validator comparison with a check of the list text alone.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Validators;
using System.Configuration;
using System.Collections.Generic;

namespace MS.Services.Configuration
{
    /// <summary>
    /// Configuration for a validator that accepts only the items of a comma-separated list.
    /// </summary>
    public class ListValidatorData : ValidatorData, IMSComparable
    {
        const String listProperty = "list";
        const String trimLeadingSpacesProperty = "trimLeadingSpaces";
        const String caseSensitiveProperty = "caseSensitive";

        public ListValidatorData() {}

        /// <summary>
        /// Passes typeof(ListValidator) to the base, so this element names that validator type.
        /// </summary>
        public ListValidatorData(string name)
            : base(name, typeof(ListValidator))
        { }

        [ConfigurationProperty(listProperty, IsRequired = true)]
        public String List
        {
            get { return (String)this[listProperty]; }
            set { this[listProperty] = value; }
        }

        [ConfigurationProperty(trimLeadingSpacesProperty, IsRequired = false)]
        public bool TrimLeadingSpaces
        {
            get { return (bool)this[trimLeadingSpacesProperty]; }
            set { this[trimLeadingSpacesProperty] = value; }
        }

        [ConfigurationProperty(caseSensitiveProperty, IsRequired = false)]
        public bool CaseSensitive
        {
            get { return (bool)this[caseSensitiveProperty]; }
            set { this[caseSensitiveProperty] = value; }
        }

        /// <summary>
        /// Adds a Warning entry for a changed list; the property name is pushed only while the
        /// entry is built.
        /// </summary>
        public override List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            // Starts from the items the base comparison returns and appends to that same list.
            List<MSCompareItem> list = base.Compare(data, fields);
            ListValidatorData targetValidatorData = data as ListValidatorData;

            // A target that is not a ListValidatorData adds nothing here. The two flags are not
            // compared, so changing only trimLeadingSpaces or caseSensitive produces no item from
            // this override.
            if (targetValidatorData != null && List != targetValidatorData.List)
            {
                fields.Push(listProperty);
                list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, targetValidatorData.List, List));
                fields.Pop();
            }

            return list;
        }
    }
}
