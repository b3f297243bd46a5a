using System;
using System.Configuration;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Configuration
{
    /// <summary>
    /// One parameter of an atom: its database name, type, direction, where its value comes from
    /// (MapTo) and the validators that check it.
    /// </summary>
    public class ParameterData : NamedConfigurationElement, IMSComparable
    {
        private const string parameterNameProperty = "parameterName";
        private const string typeProperty = "type";
        private const string sizeProperty = "size";
        private const string precisionProperty = "precision";
        private const string directionProperty = "direction";
        private const string isNullableProperty = "isNullable";
        private const string defaultProperty = "default";
        private const string descriptionProperty = "description";
        private const string mapToProperty = "mapTo";
        private const string validatorsProperty = "validators";

        public ParameterData()
        {
        }

        public ParameterData(string name)
            : base(name)
        {
        }

        [ConfigurationProperty(parameterNameProperty, IsRequired = true)]
        public string ParameterName
        {
            get { return (string)base[parameterNameProperty]; }
            set { base[parameterNameProperty] = value; }
        }

        [ConfigurationProperty(typeProperty, IsRequired = true)]
        public ParameterTypeType Type
        {
            get { return (ParameterTypeType)base[typeProperty]; }
            set { base[typeProperty] = value; }
        }

        [ConfigurationProperty(sizeProperty, IsRequired = false)]
        public int Size
        {
            get { return (int)base[sizeProperty]; }
            set { base[sizeProperty] = value; }
        }

        [ConfigurationProperty(precisionProperty, IsRequired = false)]
        public int Precision
        {
            get { return (int)base[precisionProperty]; }
            set { base[precisionProperty] = value; }
        }

        [ConfigurationProperty(directionProperty, IsRequired = true)]
        public ParameterDirection Direction
        {
            get { return (ParameterDirection)base[directionProperty]; }
            set { base[directionProperty] = value; }
        }

        [ConfigurationProperty(isNullableProperty, IsRequired = false)]
        public bool IsNullable
        {
            get { return (bool)base[isNullableProperty]; }
            set { base[isNullableProperty] = value; }
        }

        [ConfigurationProperty(defaultProperty, IsRequired = false)]
        public string Default
        {
            get { return (string)base[defaultProperty]; }
            set { base[defaultProperty] = value; }
        }

        [ConfigurationProperty(descriptionProperty, IsRequired = false)]
        public string Description
        {
            get { return (string)base[descriptionProperty]; }
            set { base[descriptionProperty] = value; }
        }

        /// <summary>
        /// Where the value comes from, written "Type:Name", for example "Cookie:lang"; empty when
        /// the value is the request parameter of the same name.
        /// </summary>
        [ConfigurationProperty(mapToProperty, IsRequired = false)]
        public string MapToString
        {
            get { return (string)base[mapToProperty]; }
            set { base[mapToProperty] = value; }
        }

        /// <summary>
        /// MapToString read as type and name. Never null: no mapping gives type Empty. Only the
        /// first ':' separates, so a static value may hold more of them.
        /// </summary>
        public ParameterMapToData MapTo
        {
            get { return new ParameterMapToData(MapToString); }
        }

        [ConfigurationProperty(validatorsProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<ValidatorData, ValidatorData> Validators
        {
            get { return (NameTypeConfigurationElementCollection<ValidatorData, ValidatorData>)base[validatorsProperty]; }
        }

        /// <summary>
        /// Reports a changed database name, type or direction; the property name is pushed only
        /// while its item is built.
        /// </summary>
        public List<MSCompareItem> Compare(object data, Stack<string> fields)
        {
            List<MSCompareItem> list = new List<MSCompareItem>();
            ParameterData target = data as ParameterData;
            if (target != null)
            {
                if (ParameterName != target.ParameterName)
                {
                    fields.Push(parameterNameProperty);
                    list.Add(new MSCompareItem(CompareType.ParameterData, ComparePriority.Blocking, fields, target.ParameterName, ParameterName));
                    fields.Pop();
                }
                if (Type != target.Type)
                {
                    fields.Push(typeProperty);
                    list.Add(new MSCompareItem(CompareType.ParameterData, ComparePriority.Warning, fields, target.Type.ToString(), Type.ToString()));
                    fields.Pop();
                }
                if (Direction != target.Direction)
                {
                    fields.Push(directionProperty);
                    list.Add(new MSCompareItem(CompareType.ParameterData, ComparePriority.Blocking, fields, target.Direction.ToString(), Direction.ToString()));
                    fields.Pop();
                }
            }
            return list;
        }
    }

    /// <summary>
    /// The source of a parameter's value: a header, cookie, credential or static value, and its
    /// name (for a static value, the value itself).
    /// </summary>
    public class ParameterMapToData
    {
        private ParameterMapToType type = ParameterMapToType.Empty;
        private string name = string.Empty;

        /// <summary>
        /// Reads "Type:Name"; an empty string or an unknown type gives Empty.
        /// </summary>
        public ParameterMapToData(string mapTo)
        {
            if (string.IsNullOrEmpty(mapTo))
                return;
            int separator = mapTo.IndexOf(':');
            string typeName = separator < 0 ? mapTo : mapTo.Substring(0, separator);
            if (Enum.IsDefined(typeof(ParameterMapToType), typeName))
            {
                type = (ParameterMapToType)Enum.Parse(typeof(ParameterMapToType), typeName);
                name = separator < 0 ? string.Empty : mapTo.Substring(separator + 1);
            }
        }

        public ParameterMapToType Type
        {
            get { return type; }
        }

        public string Name
        {
            get { return name; }
        }
    }
}
