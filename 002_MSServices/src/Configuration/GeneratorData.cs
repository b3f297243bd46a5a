using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace MS.Services.Configuration
{
	/// <summary>
	/// Base for element within a <see cref="GeneratorSettings"/> instance.
	/// </summary>
	[Assembler(typeof(TypeInstantiationAssembler<IGenerator, GeneratorData>))]
	public class GeneratorData : NameTypeConfigurationElement, IMSComparable
   {
		/// <summary>
		/// <para>Create a new instance of <see cref="GeneratorData"/> class.</para>
		/// </summary>
		public GeneratorData() { }

      /// <summary>
      /// <para>Create a new instance of <see cref="GeneratorData"/> class.</para>
      /// </summary>
      /// <param name="name">The name for the configuration element.</param>
      /// <param name="type">The type for the configuration element.</param>
      protected GeneratorData(string name, Type type)
         : base(name, type)
		{
		}

      /// <summary>
      /// The base entry has no extension of its own; reads always give an empty string and writes
      /// are ignored, so derived generators must override both accessors to carry a value.
      /// </summary>
      public virtual string Extension 
      { 
         get { return ""; } 
         set {}
      }

      /// <summary>
      /// Same as Extension: empty on read, writes discarded unless a subclass overrides.
      /// </summary>
      public virtual string MimeType 
      {
         get { return ""; }
         set {}
      }

      #region IMSComparable Members

      /// <summary>
      /// Reports no differences at this level; an override that adds items should start from this
      /// empty list so callers always get a non-null result.
      /// </summary>
      public virtual System.Collections.Generic.List<MSCompareItem> Compare(object data, System.Collections.Generic.Stack<string> fields)
      {
         return new System.Collections.Generic.List<MSCompareItem>();
      }

      #endregion
   }
}
