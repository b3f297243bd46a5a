using System;
using System.Data;
using System.IO;
using System.Linq;
using MS.Services;
using MS.Services.Configuration;
using MS.Services.Generators;

namespace Sample
{
	/// <summary>
	/// A user's generator, named by a Custom generator of the site's configuration: writes each
	/// table as comma-separated values (header line, then one line per row) and an error as
	/// "Error" followed by its message. The "separator" attribute of the configuration changes the comma.
	/// </summary>
	public class CsvGenerator : BaseGenerator
	{
		readonly string extension;
		readonly string mimeType;
		readonly string separator;
		StreamWriter writer;

		public CsvGenerator(GeneratorData generatorData)
		{
			CustomGeneratorData data = (CustomGeneratorData)generatorData;
			extension = data.Extension;
			mimeType = data.MimeType;
			separator = data.Attributes["separator"] ?? ",";
		}

		public override string Extension { get { return extension; } }

		public override string MimeType { get { return mimeType; } }

		public override void Start(IBriteZaContext context)
		{
			base.Start(context);
			writer = new StreamWriter(context.BaseStream, context.Encoding);
		}

		public override void WriteHeader(bool writeResponseTag) { }

		public override void WriteDetail(DataSet dataSet)
		{
			foreach (DataTable table in dataSet.Tables)
			{
				WriteLine(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				foreach (DataRow row in table.Rows)
					WriteLine(row.ItemArray.Select(v => v.ToString()));
			}
		}

		public override void WriteParameters() { }

		public override void WriteRaw(string text) { writer.Write(text); }

		public override void WriteFooter(bool writeResponseTag) { }

		public override void WriteTicket(string ticket) { WriteLine(new[] { "Ticket", ticket }); }

		public override void WriteException(Exception ex) { WriteLine(new[] { "Error", ex.Message }); }

		public override void End() { writer.Flush(); writer.Close(); }

		void WriteLine(System.Collections.Generic.IEnumerable<string> values)
		{
			writer.Write(string.Join(separator, values.Select(v => "\"" + v.Replace("\"", "\"\"") + "\"")) + "\r\n");
		}
	}
}
