/*
 * Holds the configuration for a plain-text generator: four required separator strings, plus a
 * fixed extension and MIME type. TextGeneratorAssembler builds a TextGenerator from this data.
 * Compare reports which separators differ from another instance. Each difference is recorded under
 * the caller's field path with the property name pushed on top of it.
 */
using System.CodeDom;
using System.Collections;
using System.Configuration;
using Microsoft.JScript;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using MS.Services.Generators;
using System.Collections.Generic;
using System.Runtime;

namespace MS.Services.Configuration
{
	[Assembler(typeof(TextGeneratorAssembler))]
	public class TextGeneratorData: GeneratorData, IMSComparable
	{
		public TextGeneratorData()
		{}

		public TextGeneratorData(string name) : base(name, typeof(TextGenerator))
		{

		}

		/// <summary>
		/// The extension is fixed, and the setter discards any assigned value, so configuration
		/// cannot change it.
		/// </summary>
		public override string Extension
		{
			get { return "TXT";}
			set { }
		}

		/// <summary>
		/// The MIME type is fixed in the same way: assignments are ignored.
		/// </summary>
		public override string MimeType
		{
			get { return "text/plain";}
			set { }
		}

		/// <summary>
		/// These keys name the configuration attributes. Compare also pushes them onto the field
		/// path, so they appear as the labels of reported differences.
		/// </summary>
		private const string fieldSeperatorProperty = "fieldSeperator";
		private const string recordSeperatorProperty = "recordSeperator";
		private const string tableSeperatorProperty = "tableSeperator";
		private const string resultSeperatorProperty = "resultSeperator";


		[ConfigurationProperty(fieldSeperatorProperty, IsRequired=true)]
		public string FieldSeperator
		{
			get { return (string)base[fieldSeperatorProperty];}
			set { base[fieldSeperatorProperty] = value;}
		}

		[ConfigurationProperty(recordSeperatorProperty, IsRequired=true)]
		public string RecordSeperator
		{
			get { return (string)base[recordSeperatorProperty];}
			set { base[recordSeperatorProperty] = value;}
		}

		[ConfigurationProperty(tableSeperatorProperty, IsRequired=true)]
		public string TableSeperator
		{
			get { return (string)base[tableSeperatorProperty];}
			set { base[tableSeperatorProperty] = value;}
		}

		[ConfigurationProperty(resultSeperatorProperty, IsRequired=true)]
		public string ResultSeperator
		{
			get { return (string)base[resultSeperatorProperty];}
			set { base[resultSeperatorProperty] = value;}
		}
		
		/// <summary>
		/// Checks the four separators in a fixed order and returns one Info item for each that
		/// differs. When nothing differs, the list is empty. Each item is built with the argument's
		/// value as the new value and this instance's value as the old one. For example, if
		/// FieldSeperator is "," here and ";" in data, there is one item whose path ends in
		/// "fieldSeperator", with new value ";" and old value ",".
		/// </summary>
		public override List<MSCompareItem> Compare(object data, Stack<string> fields)
		{
			List<MSCompareItem> diff = new List<MSCompareItem>();
				
			TextGeneratorData newData = data as TextGeneratorData;
			
			// String inequality compares ordinally by value, so a difference in case alone counts
			// as a difference.
			if(this.FieldSeperator != newData.FieldSeperator)
			{
				fields.Push(fieldSeperatorProperty);
				diff.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info,fields, newData.FieldSeperator, this.FieldSeperator));
				// Popping right after the Add returns the stack to the caller's path before the
				// next property is checked.
				fields.Pop();
			}

			if(this.RecordSeperator != newData.RecordSeperator)
			{
				fields.Push(recordSeperatorProperty);
				diff.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info,fields, newData.RecordSeperator, this.RecordSeperator));
				fields.Pop();
			}

			if(this.TableSeperator != newData.TableSeperator)
			{
				fields.Push(tableSeperatorProperty);
				diff.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info,fields, newData.TableSeperator, this.TableSeperator));
				fields.Pop();
			}

			if(this.ResultSeperator != newData.ResultSeperator)
			{
				fields.Push(resultSeperatorProperty);
				diff.Add(new MSCompareItem(CompareType.GeneratorData, ComparePriority.Info,fields, newData.ResultSeperator, this.ResultSeperator));
				fields.Pop();
			}
			
			return diff;
		}
		

	}


	public class TextGeneratorAssembler: IAssembler<IGenerator, GeneratorData>
	{
		public IGenerator Assemble(IBuilderContext context, GeneratorData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// The cast throws if a different GeneratorData subtype is passed.
			TextGeneratorData data = (TextGeneratorData)objectConfiguration;
			return new TextGenerator(data);
		}
	}

}
