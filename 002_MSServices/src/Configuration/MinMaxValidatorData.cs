using System.Configuration;
using System.Collections.Generic;

using MS.Services.Validators;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace MS.Services.Configuration
{
	/// <summary>
	/// <para>Represents the configuration node containing a min max validator.</para>
	/// </summary>
	/// <remarks>
	/// <para>This element will never be created directly; it is only usable within
	/// a <see cref="ValidatorData"/>.</para>
	/// </remarks>
	[Assembler(typeof(MinMaxValidatorAssembler))]
	public class MinMaxValidatorData : ValidatorData, IMSComparable
	{
		private const string minProperty = "min";
		private const string maxProperty = "max";

		/// <summary>
		/// Initializes an instance of the <see cref="MinMaxValidatorData"/> class.
		/// </summary>
		public MinMaxValidatorData()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="MinMaxValidatorData"/> class with a name.
		/// </summary>
		/// <param name="name">The of the validator configuration element.</param>
      public MinMaxValidatorData(string name)
			: base(name, typeof(MinMaxValidator))
		{ }

		/// <summary>
		/// <para>Gets or sets the min value for this validator.</para>
		/// </summary>
		/// <value>The min value.</value>
      [ConfigurationProperty(minProperty, IsRequired = false)]
		public string Min
		{
			// Min and Max are kept as raw strings and are not parsed here, so "5" and "05" differ
			// when compared.
			get { return (string)this[minProperty]; }
			set { this[minProperty] = value; }
		}

		/// <summary>
		/// <para>Gets or sets the max value for this validator.</para>
		/// </summary>
		/// <value>The max value.</value>
      [ConfigurationProperty(maxProperty, IsRequired = false)]
		public string Max
		{
			get { return (string)this[maxProperty]; }
			set { this[maxProperty] = value; }
		}

      /// <summary>
      /// The current value is the new one and the argument is the old one: each item records the
      /// old value first, then the current one.
      /// </summary>
      public override List<MSCompareItem> Compare(object data, Stack<string> fields)
      {
         List<MSCompareItem> list = base.Compare(data, fields);
         // The argument must be a MinMaxValidatorData; any other type gives null, and the
         // comparison below then throws.
         MinMaxValidatorData sourceData = data as MinMaxValidatorData;

         // Plain string comparison, so an unset value, which is null, differs from an empty one.
         if (Min != sourceData.Min)
         {
            // The field name is pushed only while the item is built, so its path ends in "min";
            // popping restores the caller's stack.
            fields.Push(minProperty);
            list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, sourceData.Min, Min));
            fields.Pop();
         }
         if (Max != sourceData.Max)
         {
            fields.Push(maxProperty);
            list.Add(new MSCompareItem(CompareType.ValidatorData, ComparePriority.Warning, fields, sourceData.Max, Max));
            fields.Pop();
         }
         return list;
      }
   }
}
