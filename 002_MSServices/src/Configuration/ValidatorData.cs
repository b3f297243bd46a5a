using System;
using System.Collections.Generic;

using MS.Services.Validators;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Configuration node - ValidatorData
	/// </summary>
	/// <remarks>
	/// The <attribute>type</attribute> attribute specifies the type of validator.
	/// </remarks>
	[Assembler(typeof(TypeInstantiationAssembler<IValidator, ValidatorData>))]
	public class ValidatorData : NameTypeConfigurationElement
	{
		#region Constructors

		/// <summary>
		/// <para>Create a new instance of <see cref="ValidatorData"/> class.</para>
		/// </summary>
		public ValidatorData() { }

		/// <summary>
      /// <para>Create a new instance of <see cref="ValidatorData"/> class.</para>
		/// </summary>
		/// <param name="name">The name of the validator configuration element.</param>
		/// <param name="type">The type of validator.</param>
      protected ValidatorData(string name, Type type)
			: base(name, type)
		{
		}

      #endregion Constructors

      /// <summary>
      /// Reports no differences at this level. Subclasses call it first and add their own items, so
      /// it must keep returning a new, modifiable list.
      /// </summary>
      public virtual List<MSCompareItem> Compare(object data, Stack<string> fields)
      {
         // Return a fresh list rather than a shared one, because callers append to it.
         return new List<MSCompareItem>();
      }
   }
}
