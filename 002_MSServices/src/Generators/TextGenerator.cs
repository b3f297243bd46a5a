/*
 * Writes execution results as delimited text onto the context's base stream, using the four
 * separators configured in TextGeneratorData. Start must be called first, since it creates the
 * writer every write method uses. End flushes and closes that writer, which also closes the
 * underlying stream. Headers and footers write nothing, so a ticket or an exception is just
 * separator-led records.
 */
using System;
using System.Data;
using System.IO;

using MS.Services.Configuration;

using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Generators
{
	[ConfigurationElementType(typeof(TextGeneratorData))]
	public class TextGenerator : BaseGenerator
	{
		private TextWriter writer;
		private string extension;
		private string mimeType;

		private string recordSeperator;
		private string fieldSeperator;
		private string resultSeperator;
		private string tableSeperator;

		public TextGenerator(GeneratorData generatorData)
		{
			TextGeneratorData data = generatorData as TextGeneratorData;
			extension = data.Extension;
			mimeType = data.MimeType;

			recordSeperator = data.RecordSeperator;
			fieldSeperator = data.FieldSeperator;
			resultSeperator = data.ResultSeperator;
			tableSeperator = data.TableSeperator;
		}

		public override void Start(IBriteZaContext context)
		{
			base.Start(context);

			writer = new StreamWriter(context.BaseStream, context.Encoding);
		}

		public override string Extension
		{
			get { return extension; }
		}

		public override string MimeType
		{
			get { return mimeType; }
		}

		public override void WriteHeader(bool writeResponseTag)
		{
		}

		public override void WriteFooter(bool writeResponseTag)
		{
		}

		/// <summary>
		/// Writes nothing unless the atom is configured to return a data set. Every field, column
		/// captions included, is preceded by the field separator. For example, separators T,
		/// newline and ";" with columns A, B and one row 1, 2 give "T\n;A;B\n;1;2".
		/// </summary>
		public override void WriteDetail(DataSet dataSet)
		{
			if (Atom.ReturnDataSet)
			{
				int i;

				foreach (DataTable dataTable in dataSet.Tables)
				{
					writer.Write(tableSeperator);
					writer.Write(recordSeperator);
					foreach (DataColumn column in dataTable.Columns)
						writer.Write(fieldSeperator + column.Caption);

					foreach (DataRow row in dataTable.Rows)
					{
						writer.Write(recordSeperator);
						for (i = 0; i < dataTable.Columns.Count; i++)
							writer.Write(fieldSeperator + row[i].ToString());
					}
				}
			}
		}

		public override void WriteRaw(string text)
		{
			writer.Write(text);
		}

		/// <summary>
		/// Writes the result separator, then one record per execution value holding its key and
		/// value; a null value becomes an empty field.
		/// </summary>
		public override void WriteParameters()
		{
			writer.Write(resultSeperator);
			foreach (System.Collections.DictionaryEntry item in Context.Parameters.ExecutionCollection)
			{
				writer.Write(recordSeperator);
				writer.Write(fieldSeperator + item.Key.ToString());
				writer.Write(fieldSeperator + (item.Value == null ? "" : item.Value.ToString()));
			}
		}

		public override void WriteTicket(string ticket)
		{
			WriteHeader(true);
			writer.Write(recordSeperator);
			writer.Write(fieldSeperator + "ticket");
			writer.Write(fieldSeperator + ticket);
			WriteFooter(true);
		}

		/// <summary>
		/// Each message in the inner-exception chain becomes its own record followed by CRLF,
		/// outermost first.
		/// </summary>
		public override void WriteException(Exception ex)
		{
			WriteHeader(false);
			var current = ex;
			do
			{
				writer.Write(recordSeperator);
				writer.Write(fieldSeperator + current.Message);
				writer.Write("\r\n");
				current = current.InnerException;
			}
			while (current != null);
			WriteFooter(false);
		}

		public override void End()
		{
			writer.Flush();
			writer.Close();
		}
	}
}
