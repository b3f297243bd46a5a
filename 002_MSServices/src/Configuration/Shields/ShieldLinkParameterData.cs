/*
 * Describes one parameter of a shield link as a named configuration element with two optional
 * attributes: pType for how the parameter is mapped and value for its value. Compare reports how
 * it differs from another instance. It pushes the attribute name onto the caller's path stack
 * while recording a difference and pops it afterwards, so the stack comes back unchanged for the
 * caller's next comparison.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Configuration;

namespace MS.Services.Configuration.Shields
{
    public class ShieldLinkParameterData : NamedConfigurationElement, IMSComparable
    {
        private const string parameterMappingTypeProperty = "pType";
        private const string valueProperty = "value";

        public ShieldLinkParameterData() { }

        public ShieldLinkParameterData(string name) : base(name) { }

        [ConfigurationProperty(parameterMappingTypeProperty, IsRequired = false)]
        public ShieldParameterMapToType ParameterMappingType
        {
            get { return (ShieldParameterMapToType)base[parameterMappingTypeProperty]; }
            set { base[parameterMappingTypeProperty] = value; }
        }

        [ConfigurationProperty(valueProperty, IsRequired = false)]
        public string Value
        {
            get { return (string) base[valueProperty]; }
            set { base[valueProperty] = value; }
        }

        #region IMSComparable Members
        /// <summary>
        /// Returns an empty list when data is not a ShieldLinkParameterData; otherwise one
        /// Info-priority item per differing attribute, passing the other object's value before this
        /// one's.
        /// </summary>
        public List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> res = new List<MSCompareItem>();
            if (data is ShieldLinkParameterData)
            {
                ShieldLinkParameterData targetData = data as ShieldLinkParameterData;

                if (ParameterMappingType != targetData.ParameterMappingType)
                {
                    fields.Push(ShieldLinkParameterData.parameterMappingTypeProperty);

                    res.Add(new MSCompareItem(CompareType.ShieldLinkParameterData, ComparePriority.Info, fields, targetData.ParameterMappingType.ToString(), ParameterMappingType.ToString()));

                    fields.Pop();
                }

                // String comparison by value; null and an empty string count as different.
                if (Value != targetData.Value)
                {
                    fields.Push(ShieldLinkParameterData.valueProperty);

                    res.Add(new MSCompareItem(CompareType.ShieldLinkParameterData, ComparePriority.Info, fields, targetData.Value, Value));

                    fields.Pop();
                }
            }
            return res;
        }
        #endregion
    }
}
