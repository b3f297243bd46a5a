/*
 * Renders results as an XML-RPC response through an XMLRPCTextWriter that Start creates over the
 * context stream. WriteHeader and WriteFooter enclose the document and, when asked, a response
 * content section. WriteDetail emits the data set only when the current atom is configured to
 * return one, and WriteParameters adds the atom's output parameters. WriteTicket and
 * WriteException each write a complete document on their own, and End flushes and closes the
 * writer.
 */
using System;
using System.Data;
using System.Collections;

using MS.Services.Configuration;
using MS.Services.Generators.XMLRPCClasses;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Generators {
	[ConfigurationElementType(typeof(XMLRPCGeneratorData))]
	public class XMLRPCGenerator : BaseGenerator {

	    XMLRPCTextWriter writer;

		string extension;
		string mimeType;
		private bool indentation;
		/// <summary>
		/// Passed to the writer when the document starts; XMLRPCTextWriter decides which integer
		/// representation this value selects.
		/// </summary>
		private XMLRPCIntType intType;

		public XMLRPCGenerator(GeneratorData generatorData) {
			var data = generatorData as XMLRPCGeneratorData;
			indentation = data.Indentation;
			intType = data.IntTypeString;
			extension = data.Extension;
			mimeType = data.MimeType;
		}

		public override string Extension {
			get { return extension; }
		}

		public override string MimeType {
			get {return mimeType;}
		}

		public override void Start(IBriteZaContext context) {
			base.Start(context);
			writer = new XMLRPCTextWriter( context.BaseStream, context.Encoding);
		}

		public override void WriteHeader(bool writeResponseTag) {
			writer.WriteStartDocument(indentation, intType);
			// The one value of the response is a struct: WriteDetail adds its member "DataSet",
			// WriteParameters its member "Parameters".
			if (writeResponseTag)
			{
				writer.WriteStartContent();
				writer.WriteStartStruct();
			}
		}

		public override void WriteFooter(bool writeResponseTag) {
			if (writeResponseTag)
			{
				writer.WriteEndStruct();
				writer.WriteEndContent();
			}
			writer.WriteEndDocument();
		}

		public override void WriteDetail(DataSet dataSet) {
			if (Atom.ReturnDataSet) { // Se escreve {'DataSet':{'Tables':[]}}
				// Each Start call below is matched by an End call in reverse order; dropping or
				// reordering one leaves the struct, member, value and array nesting unbalanced.
				writer.WriteStartMember("DataSet");
				writer.WriteStartValue();
				writer.WriteStartStruct();
				writer.WriteStartMember("Tables");
				writer.WriteStartValue();
				writer.WriteStartArray();
				foreach (DataTable table in dataSet.Tables)
					WriteTable(table);
				writer.WriteEndArray();
				writer.WriteEndValue();
				writer.WriteEndMember();
				writer.WriteEndStruct();
				writer.WriteEndValue();
				writer.WriteEndMember();
			}
		}

		/// <summary>
		/// Writes one table as a value holding a struct: a Fields member with the column names and
		/// a Records member, which is an array with one inner array per row. Each cell is wrapped
		/// in its own value element.
		/// </summary>
		private void WriteTable(DataTable table) {
			//{'Fields':[],'Records':[]}
			int columnCount = table.Columns.Count;
			string[] columns = new string[columnCount];
			for (int i = 0; i < columnCount; i++) {
				columns[i] = table.Columns[i].ColumnName;
			}

			writer.WriteStartValue();
			writer.WriteStartStruct();
			writer.WriteMember("Fields",columns);
			writer.WriteStartMember("Records");
			writer.WriteStartValue();
				writer.WriteStartArray();
				foreach (DataRow row in table.Rows) {
					writer.WriteStartValue();
						writer.WriteStartArray();
						for (int j = 0; j < columnCount; j++) {
							writer.WriteStartValue();
							// Cells follow the column order of the Fields list, so clients pair
							// them by index.
							writer.WriteSimpleObject(row[j]);
							writer.WriteEndValue();
						}
						writer.WriteEndArray();
					writer.WriteEndValue();
				}
				writer.WriteEndArray();
			writer.WriteEndValue();
			writer.WriteEndMember();
			writer.WriteEndStruct();
			writer.WriteEndValue();
		}

		/// <summary>
		/// Collects only the parameters configured as Output or Return and takes their values from
		/// the execution collection, storing null for one that has no value. A name listed twice
		/// among the atom's parameters makes Hashtable.Add throw ArgumentException.
		/// </summary>
		public override void WriteParameters() {
			Hashtable parameters = Context.Parameters.ExecutionCollection;
			Hashtable outputParameters = new Hashtable();
			foreach (ParameterData parameterData in Atom.Parameters)
				if (parameterData.Direction == ParameterDirection.Output || parameterData.Direction == ParameterDirection.Return)
					outputParameters.Add(parameterData.Name, parameters[parameterData.Name]);
			writer.WriteMember("Parameters", outputParameters);
		}

		/// <summary>
		/// Writes a whole document whose response content is only the ticket string.
		/// </summary>
		public override void WriteTicket(string ticket) {
			WriteHeader(true);
			writer.WriteMember("Ticket", ticket);
			WriteFooter(true);
		}

		public override void WriteRaw(string text) {
			writer.WriteRaw(text);
		}

		/// <summary>
		/// The fault always carries code 0 and the exception message, and it is written without the
		/// response content tag.
		/// </summary>
		public override void WriteException(Exception ex) {
			WriteHeader(false);
			writer.WriteFault( 0, ex.Message);
			WriteFooter(false);
		}

		public override void End() {
			writer.Flush();
			writer.Close();
		}
	}
}
