/*
 * Configuration element for the JSON generator. It has a fixed extension and MIME type, plus
 * indentation, request method and field-mapping attributes stored in the base property bag. The
 * Assembler attribute routes building to JSONGeneratorAssembler. Compare checks selected settings
 * against another JSONGeneratorData and returns Info-level GeneratorData items, pushing each
 * attribute name onto the shared field-path stack only while that item is created.
 */
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder2;
using MS.Services.Generators;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;


namespace MS.Services.Configuration
{
	[Assembler(typeof(JSONGeneratorAssembler))]
	public class JSONGeneratorData : GeneratorData, IMSComparable
	{
		private const string indentationProperty = "indentation";
		private const string requestMethodProperty = "requestMethod";
		private const string mapFieldsToRecordsProperty = "mapFields";

		public JSONGeneratorData()
		{}

		public JSONGeneratorData(string name) 
			: base(name, typeof(JSONGenerator)) 
		{
		}

		/// <summary>
		/// Empty setters keep the extension and MIME type constant whatever the configuration
		/// holds.
		/// </summary>
		public override string Extension
		{
			get { return "JSON"; }
			set { }
		}
		
		public override string MimeType
		{
			get { return "application/jsonrequest"; }
			set { }
		}

		[ConfigurationProperty(indentationProperty, IsRequired=true)]
		public bool Indentation
		{
			get { return (bool)this[indentationProperty]; }
			set { this[indentationProperty] = value; }
		}
		
		[ConfigurationProperty(requestMethodProperty, IsRequired=false)]
		public RequestMethod RequestMethod
		{
			get { return (RequestMethod)this[requestMethodProperty]; }
			set { this[requestMethodProperty] = value; }
		}

		[ConfigurationProperty(mapFieldsToRecordsProperty, IsRequired=false)]
		public bool MapFieldsToRecords
		{
			get { return (bool)this[mapFieldsToRecordsProperty]; }
			set { this[mapFieldsToRecordsProperty] = value; }
		}

		#region IMSComparable Members

		/// <summary>
		/// The argument must be a JSONGeneratorData. The as-cast yields null for any other type,
		/// and the first property access then throws NullReferenceException. Equal settings return
		/// an empty list.
		/// </summary>
		public override List<MSCompareItem> Compare(object data, Stack<string> fields)
		{
			List<MSCompareItem> compareItems = new List<MSCompareItem>();
			JSONGeneratorData generatorData = data as JSONGeneratorData;

			if (Indentation != generatorData.Indentation)
			{
				// Each push is matched by a pop, so the stack leaves Compare at the depth it
				// entered. Each item gets the argument's value first and this object's value
				// second; for example, other false and this true passes "False" then "True".
				fields.Push(indentationProperty);
				compareItems.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info, fields,
					generatorData.Indentation.ToString(), Indentation.ToString()));
				fields.Pop();
			}

			if (RequestMethod != generatorData.RequestMethod)
			{
				fields.Push(requestMethodProperty);
				compareItems.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info, fields,
					generatorData.RequestMethod.ToString(), RequestMethod.ToString()));
				fields.Pop();
			}

			return compareItems;
		}

		#endregion		
	}
}
