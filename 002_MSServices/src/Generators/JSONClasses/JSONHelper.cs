/*
 * Static helpers that serialize collections and query results onto a JSONTextWriter, each as a
 * property with the given name. WriteDataReader and WriteDataSet produce the same shape: an object
 * holding a Tables array whose entries carry a Fields array of column labels and a Records array
 * of row arrays, so clients read both in the same way.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Data;

namespace MS.Services.Generators.JSONClasses {
	public class JSONHelper {

		public static void WriteArray( JSONTextWriter writer, string name, ArrayList array) {
			writer.WriteArray( name, array);
		}

		public static void WriteArray( JSONTextWriter writer, string name, Array array) {
			writer.WriteArray( name, array);
		}

		/// <summary>
		/// Keys and values are cast to string, so any other type throws InvalidCastException.
		/// </summary>
		public static void WriteDictionary( JSONTextWriter writer, string name, IDictionary dictionary) {
			writer.WriteStartObject( name);
			foreach (DictionaryEntry item in dictionary)
				writer.WriteProperty( (string)item.Key, (string)item.Value);
			writer.WriteEndObject();
		}

		public static void WriteNVCollection( JSONTextWriter writer, string name, NameValueCollection collection) {
			writer.WriteStartObject( name);
			// AllKeys and the indexer share positions, and collection[i] joins a key's multiple
			// values with commas, so each key yields exactly one property.
			string[] properties = collection.AllKeys;
			for (int i = 0; i < properties.Length; i++)
				writer.WriteProperty( properties[i], collection[i]);
			writer.WriteEndObject();
		}

		public static void WriteDataReader( JSONTextWriter writer, string name, IDataReader reader) {
			writer.WriteStartObject( name);
			writer.WriteStartArray( "Tables");
			// The do-while writes the current result set before asking for the next one, so a
			// reader with a single empty result still yields one table with Fields and no Records.
			// The reader is left fully consumed.
			do { 
				int fieldCount = reader.FieldCount;
				writer.WriteStartObject();
				writer.WriteStartArray( "Fields");
				for (int i = 0; i < fieldCount; i++)
					writer.WriteValue( reader.GetName( i));
				writer.WriteEndArray();

				writer.WriteStartArray( "Records");
				while (reader.Read()) {
					writer.WriteStartArray();
					try {
						for (int i = 0; i < fieldCount; i++) {
							if (reader.IsDBNull( i))
								writer.WriteRawElement( "null");
							else
								writer.WriteRawElement( JSONUtility.GetValue( reader.GetValue( i)));
						}
					} catch {
						throw;
					}
					writer.WriteEndArray();
				}
				writer.WriteEndArray();

				writer.WriteEndObject();
			} while (reader.NextResult());
			writer.WriteEndArray();
			writer.WriteEndObject();
		}

		public static void WriteDataSet( JSONTextWriter writer, string name, DataSet dataSet) {
			writer.WriteStartObject( name);
			writer.WriteStartArray( "Tables");
			foreach (DataTable table in dataSet.Tables) {
				writer.WriteStartObject();
				writer.WriteStartArray( "Fields");
				// Uses each column's Caption, which defaults to the column name, whereas
				// WriteDataReader uses the reader's field names.
				foreach (DataColumn field in table.Columns)
					writer.WriteValue( field.Caption);
				writer.WriteEndArray();
				writer.WriteStartArray( "Records");
				foreach (DataRow row in table.Rows) {
					writer.WriteStartArray();
					for (int i = 0; i < table.Columns.Count; i++) {
						// DBNull cells pass through JSONUtility.GetValue here, while
						// WriteDataReader writes a literal null for them.
						var element = row[i];
						var value = JSONUtility.GetValue( element);
						writer.WriteRawElement( value);
					}
					writer.WriteEndArray();
				}
				writer.WriteEndArray();

				writer.WriteEndObject();
			}
			writer.WriteEndArray();
			writer.WriteEndObject();
		}
	}
}
