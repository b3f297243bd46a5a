/*
 * Configuration element describing one shield parameter: its name, default, type, size, precision
 * and nullability, all required attributes kept in the element's property bag under the constant
 * keys. It can also compare itself with another element, reporting differences as MSCompareItem
 * entries whose field path is the caller's stack plus the attribute key.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;

namespace MS.Services.Configuration
{
	public class ShieldParameterData : NamedConfigurationElement, IMSComparable
	{
		private const string parameterNameProperty = "parameterName";
		private const string parameterDefaultProperty = "default";
		private const string parameterTypeTypeProperty = "type";
		private const string parameterSizeProperty = "size";
		private const string parameterPrecisionProperty = "precision";
		private const string parameterIsNullableProperty = "isNullable";

		public ShieldParameterData()
		{
		}

		public ShieldParameterData(string name)
			: base(name)
		{
		}

		[ConfigurationProperty(parameterNameProperty, IsRequired = true)]
		public string ParameterName
		{
			get { return (string)base[parameterNameProperty]; }
			set { base[parameterNameProperty] = value; }
		}

		[ConfigurationProperty(parameterDefaultProperty, IsRequired = true)]
		public string Default
		{
			get { return (string)base[parameterDefaultProperty]; }
			set { base[parameterDefaultProperty] = value; }
		}

		[ConfigurationProperty(parameterTypeTypeProperty, IsRequired = true)]
		public ParameterTypeType Type
		{
			get { return (ParameterTypeType)base[parameterTypeTypeProperty]; }
			set { base[parameterTypeTypeProperty] = value; }
		}

		[ConfigurationProperty(parameterSizeProperty, IsRequired = true)]
		public int Size
		{
			get { return (int)base[parameterSizeProperty]; }
			set { base[parameterSizeProperty] = value; }
		}

		[ConfigurationProperty(parameterPrecisionProperty, IsRequired = true)]
		public int Precision
		{
			get { return (int)base[parameterPrecisionProperty]; }
			set { base[parameterPrecisionProperty] = value; }
		}

		[ConfigurationProperty(parameterIsNullableProperty, IsRequired = true)]
		public bool IsNullable
		{
			get { return (bool)base[parameterIsNullableProperty]; }
			set { base[parameterIsNullableProperty] = value; }
		}

		/// <summary>
		/// Only ParameterName is compared, so type, size, default and the other attributes never
		/// produce entries. Data of any other type, or null, yields an empty list. Each entry lists
		/// the target's value before this element's own.
		/// </summary>
		public List<MSCompareItem> Compare(object data, Stack<string> fields)
		{
			var list = new List<MSCompareItem>();
			if (data is ShieldParameterData)
			{
				var target = data as ShieldParameterData;
				if (ParameterName != target.ParameterName)
				{
					// The key is pushed only while the item is built and popped right after, so
					// the caller's stack comes back unchanged. For example, with fields holding
					// "shield", the stack passed to the item has "parameterName" on top of
					// "shield".
					fields.Push(parameterNameProperty);
					list.Add(new MSCompareItem(CompareType.ShieldParameterData, ComparePriority.Info, fields, target.ParameterName, ParameterName));
					fields.Pop();
				}
			}
			return list;
		}
	}
}
