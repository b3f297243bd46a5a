/*
 * Describes a configured link to a shield by name, with an optional named collection of
 * parameters, and reports how two such links differ. Compare treats this instance as the source
 * and its argument as the target. It walks both parameter collections by name, then checks the
 * shield name. The shared fields stack holds the path to each difference, and every Push is paired
 * with a Pop, so the stack leaves Compare as it came in.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Collections.Generic;

namespace MS.Services.Configuration.Shields
{
	/// <summary>
	/// Configuration node - ShieldLinkData 
	/// </summary>
	/// <remarks>
	/// The <attribute>name</attribute> attribute specifies the shield name to be linked.
	/// </remarks>
   public class ShieldLinkData : NamedConfigurationElement, IMSComparable
   {
		#region Attributes
		private const string shieldProperty = "shield";
		private const string parametersProperty = "parameters";
      #endregion Attributes

		#region Constructors

		/// <summary>
		/// * Constructor
		/// </summary>
		public ShieldLinkData( )
		{
      }

      /// <summary>
      /// * Constructor with Name
      /// </summary>
      public ShieldLinkData(string name )
         : base(name)
      {
      }

      #endregion Constructors

      #region Properties

      /// <summary>
		/// * Shield name
		/// </summary>
      [ConfigurationProperty(shieldProperty, IsRequired = true)]
		public string Shield
		{
			get { return (string)base[shieldProperty]; }
			set { base[shieldProperty] = value; }
		}
 
      /// <summary>
		/// * Parameter collection
		/// </summary>
      [ConfigurationProperty(parametersProperty, IsRequired = false)]
      public NamedElementCollection<ShieldLinkParameterData> Parameters
      {
         get { return (NamedElementCollection<ShieldLinkParameterData>)base[parametersProperty]; }
      }
 
		#endregion Properties

      #region IMSComparable Members

      /// <summary>
      /// When data is not a ShieldLinkData, including when it is null, the is test fails and an
      /// empty list is returned.
      /// </summary>
      public List<MSCompareItem> Compare(object data, Stack<string> fields)
      {
         List<MSCompareItem> list = new List<MSCompareItem>();

         if (data is ShieldLinkData)
         {
            ShieldLinkData targetData = data as ShieldLinkData;

            // This first pass reports parameters found only in this instance as New, and the
            // second pass covers names on the target side. For example, with source {a,b} and
            // target {b,c}, a is New, c is Remove and b is compared item by item.
            Parameters.ForEach(delegate (ShieldLinkParameterData sourceParameterData)
            {
               string name = sourceParameterData.Name;
               fields.Push(name);
               ShieldLinkParameterData targetParameterData = targetData.Parameters.Get(name);
               if (targetParameterData == null)
                  list.Add(new MSCompareItem(CompareType.ShieldLinkParameterData, CompareAction.New, ComparePriority.Info, fields));
               fields.Pop();
            });

            targetData.Parameters.ForEach(delegate (ShieldLinkParameterData targetShieldLinkParameterData)
            {
               string name = targetShieldLinkParameterData.Name;
               fields.Push(name);
               
               ShieldLinkParameterData sourceShieldLinkParameterData = Parameters.Get(name);
               // A name found on both sides goes to that parameter's own Compare while the name is
               // still on the stack, so nested differences carry it in their path.
               if (sourceShieldLinkParameterData == null)
                  list.Add(new MSCompareItem(CompareType.ShieldLinkParameterData, CompareAction.Remove, ComparePriority.Info, fields));
               else
                  list.AddRange(sourceShieldLinkParameterData.Compare(targetShieldLinkParameterData, fields));

               fields.Pop();
            });

            // The shield name is checked last, after all parameter items, and is recorded with the
            // target value before this instance's value.
            if (Shield != targetData.Shield)
            {
               fields.Push(shieldProperty);
               list.Add(new MSCompareItem(CompareType.ShieldLinkData, ComparePriority.Info, fields, targetData.Shield, Shield));
               fields.Pop();
            }
         }
         return list;
      }

      #endregion
   }
}
