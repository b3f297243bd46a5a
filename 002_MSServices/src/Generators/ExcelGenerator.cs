/*
 * Writes a service call's result as a spreadsheet XML workbook, with one worksheet for the
 * parameters and one per DataTable. Start must run first to create the writer over the context's
 * stream. WriteHeader opens the Workbook element and writes document properties, window settings
 * and the style table; the worksheet writers then add Worksheet elements inside it, and
 * WriteFooter closes the Workbook. The style IDs defined in the header (Default, CB, String,
 * Number, DateTime) are the names that cells and columns refer to, and GetColumnTypes returns the
 * same names, so one string serves as both style and data type. WriteTicket and WriteException
 * each produce a complete workbook.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;

namespace MS.Services.Generators
{
	[ConfigurationElementType(typeof(ExcelGeneratorData))]
	public class ExcelGenerator : BaseGenerator
	{
		XmlTextWriter writer;
		string extension;
		string mimeType;

		public ExcelGenerator(GeneratorData generatorData)
		{
            // The as cast yields null for any other data type, and the following line then throws
            // NullReferenceException.
            ExcelGeneratorData excelGeneratorData = generatorData as ExcelGeneratorData;
			extension = excelGeneratorData.Extension;
			mimeType = excelGeneratorData.MimeType;
		}

		public override void Start(IBriteZaContext context)
		{
			base.Start(context);
			writer = new XmlTextWriter(context.BaseStream, context.Encoding);
			// The writer adds no indentation; the raw style block keeps its own line breaks.
			writer.Formatting = Formatting.None;
		}
		public override string Extension
		{
			get{ return extension; }
		}

		public override string MimeType
		{
			get{ return mimeType; }
		}

		public override void WriteHeader(bool writeResponseTag)
		{
			writer.WriteStartDocument(false);
			// The mso-application processing instruction marks the document for a spreadsheet
			// application.
			writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");

			// Left open here and closed by WriteFooter, so every worksheet written in between
			// lands inside the Workbook.
			writer.WriteStartElement("Workbook");

			writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:spreadsheet");
			writer.WriteAttributeString("xmlns:o", "urn:schemas-microsoft-com:office:office");
			writer.WriteAttributeString("xmlns:x", "urn:schemas-microsoft-com:office:excel");
			writer.WriteAttributeString("xmlns:ss", "urn:schemas-microsoft-com:office:spreadsheet");
			writer.WriteAttributeString("xmlns:html", "http://www.w3.org/TR/REC-html40");

            writer.WriteStartElement("DocumentProperties");
            writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:office");

            // Author is the service and atom names joined by a dot.
            writer.WriteElementString("Author", Service.Name + "." + Atom.Name);
            writer.WriteElementString("LastAuthor", "");
            DateTime dt = DateTime.Now;
            // Created and LastSaved get the same timestamp from DateTime.Now, with fields not
            // zero-padded, so minute 7 is written as 7.
            string now = string.Format("{0}-{1}-{2}T{3}:{4}:{5}Z", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
            writer.WriteElementString("Created", now);
            writer.WriteElementString("LastSaved", now);
            writer.WriteElementString("Version", "11.6408");
            writer.WriteEndElement();

// Written raw, so the writer neither checks nor escapes it. The x: and ss: prefixes inside rely on
// the namespace declarations on Workbook above. CB is the bold, centred style used for captions
// and messages.
writer.WriteRaw(@"<ExcelWorkbook xmlns='urn:schemas-microsoft-com:office:excel'>
<WindowHeight>8700</WindowHeight>
<WindowWidth>15195</WindowWidth>
<WindowTopX>0</WindowTopX>
<WindowTopY>90</WindowTopY>
<ActiveSheet>1</ActiveSheet>
<ProtectStructure>False</ProtectStructure>
<ProtectWindows>False</ProtectWindows>
</ExcelWorkbook>
<Styles>
<Style ss:ID='Default' ss:Name='Normal'>
<Alignment ss:Vertical='Bottom' />
<Borders />
<Font x:CharSet='162' />
<Interior />
<NumberFormat ss:Format='#,##0' />
<Protection />
</Style>
<Style ss:ID='CB'>
<Alignment ss:Horizontal='Center' ss:Vertical='Bottom' ss:WrapText='1' />
<Font ss:FontName='Tahoma' x:CharSet='162' x:Family='Swiss' ss:Size='9' ss:Bold='1' />
<Protection x:HideFormula='1' />
</Style>
<Style ss:ID='String'>
</Style>
<Style ss:ID='Number'>
<Alignment ss:Horizontal='Right' ss:Vertical='Bottom' ss:WrapText='1' />
<NumberFormat ss:Format='#,##0'/>
</Style>
<Style ss:ID='DateTime'>
	<NumberFormat ss:Format='General Date'/>
</Style>
</Styles>");
}

public override void WriteDetail(DataSet dataSet)
{
    // Only atoms that return a DataSet get data worksheets; tables follow DataSet order, each
    // sheet named after its TableName.
    if(Atom.ReturnDataSet)
    {
        foreach(DataTable table in dataSet.Tables)
            WriteTable(table);
    }
}

public override void WriteParameters()
{
    Hashtable parameters = Context.Parameters.ExecutionCollection;

    // The Parameters sheet lists every atom parameter whatever its direction, with columns Name,
    // Value and Direction.
    writer.WriteStartElement("Worksheet");
    writer.WriteAttributeString("ss:Name", "Parameters");

    writer.WriteStartElement("WorksheetOptions");
    writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:excel");
    writer.WriteElementString("ProtectObjects", "False");
    writer.WriteElementString("ProtectScenarios", "False");
    writer.WriteEndElement();

    writer.WriteStartElement("Table");
    writer.WriteAttributeString("ss:ExpandedColumnCount", "3");
    // One row per atom parameter plus the caption row, so 4 parameters give 5.
    writer.WriteAttributeString("ss:ExpandedRowCount", (Atom.Parameters.Count + 1).ToString());
    writer.WriteAttributeString("x:FullColumns", "1");
    writer.WriteAttributeString("x:FullRows", "1");

    writer.WriteStartElement("Row");

    WriteCell("CB", "String", "Name");
    WriteCell("CB", "String", "Value");
    WriteCell("CB", "String", "Direction");
    writer.WriteEndElement();

    foreach(ParameterData parameter in Atom.Parameters)
    {
        writer.WriteStartElement("Row");
        WriteCell("String", parameter.Name);
        // Missing or null values become empty strings.
        object data = parameters[parameter.Name];
        WriteCell("String", data == null ? "" : data.ToString());
        // Direction is written by its enum name, for example Output.
        WriteCell("String", parameter.Direction.ToString());
        writer.WriteEndElement();
    }
    // Closes Table; the next call closes Worksheet.
    writer.WriteEndElement();

    writer.WriteEndElement();
}

public override void WriteRaw(string text)
{
    writer.WriteRaw(text);
}

public override void WriteFooter(bool writeResponseTag)
{
    // Closes only the Workbook opened by WriteHeader; writeResponseTag has no effect here.
    writer.WriteEndElement();
    writer.WriteEndDocument();
}

public override void WriteTicket(string ticket)
{
    // Header, a one-row worksheet holding the ticket, and footer together make a complete
    // workbook.
    WriteHeader(true);

    writer.WriteStartElement("Worksheet");
    writer.WriteAttributeString("ss:Name", "Parameters");

    writer.WriteStartElement("WorksheetOptions");
    writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:excel");
    writer.WriteElementString("ProtectObjects", "False");
    writer.WriteElementString("ProtectScenarios", "False");
    writer.WriteEndElement();

    writer.WriteStartElement("Table");
    writer.WriteAttributeString("ss:ExpandedColumnCount", "2");
    writer.WriteAttributeString("ss:ExpandedRowCount", "1");
    writer.WriteAttributeString("x:FullColumns", "1");
    writer.WriteAttributeString("x:FullRows", "1");

    writer.WriteStartElement("Row");
    // The ticket goes into a single CB-styled cell.
    WriteCell("CB", "String", ticket);
    writer.WriteEndElement();
    // Closes Table, then Worksheet, before the footer closes Workbook.
    writer.WriteEndElement();
    writer.WriteEndElement();
    WriteFooter(true);
}

public override void WriteException(Exception ex)
{
    // Other exceptions leave briteZaException null, which yields just the Message row.
    BriteZaException briteZaException = null;

    if(ex is BriteZaException)
        briteZaException = ex as BriteZaException;

    WriteHeader(false);

    writer.WriteStartElement("Worksheet");
    writer.WriteAttributeString("ss:Name", "Parameters");

    writer.WriteStartElement("WorksheetOptions");
    writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:excel");
    writer.WriteElementString("ProtectObjects", "False");
    writer.WriteElementString("ProtectScenarios", "False");
    writer.WriteEndElement();

    writer.WriteStartElement("Table");
    writer.WriteAttributeString("ss:ExpandedColumnCount", "2");
    // Three rows (Message, ID, Status) for service exceptions and one otherwise, matching the rows
    // written below.
    writer.WriteAttributeString("ss:ExpandedRowCount", briteZaException != null ? "3" : "1");
    writer.WriteAttributeString("x:FullColumns", "1");
    writer.WriteAttributeString("x:FullRows", "1");

    writer.WriteStartElement("Row");
    WriteCell("CB", "String", "Message");
    WriteCell("CB", "String", ex.Message);
    writer.WriteEndElement();

    if(briteZaException != null)
    {
        writer.WriteStartElement("Row");
        WriteCell("CB", "String", "ID");
        WriteCell("CB", "String", briteZaException.Id);
        writer.WriteEndElement();

        writer.WriteStartElement("Row");
        WriteCell("CB", "String", "Status");
        WriteCell("CB", "String", briteZaException.StatusText);
        writer.WriteEndElement();
    }
    // Closes Table; the next call closes Worksheet.
    writer.WriteEndElement();

    writer.WriteEndElement();

    WriteFooter(false);
}

public override void End()
{
    // Flush comes before Close; no further writes are possible after End.
    writer.Flush();
    writer.Close();
}

#region Private Helpers

/// <summary>
/// Maps each column's CLR type to a style name by index: int, Int16, Int64, byte, double, float and
/// Single give Number; DateTime gives DateTime; everything else, including decimal and string,
/// gives String.
/// </summary>
private string[] GetColumnTypes(DataTable table)
{
    string[] columnTypes = new string[table.Columns.Count];

    for(int j = 0; j < table.Columns.Count; j++)
    {
        DataColumn column = table.Columns[j];
        Type type = column.DataType;

        if(type.Equals(typeof(int)) || type.Equals(typeof(Int16)) || type.Equals(typeof(Int64)) || 
           type.Equals(typeof(byte))|| type.Equals(typeof(double))|| type.Equals(typeof(float)) || type.Equals(typeof(Single)))
            columnTypes[j] = "Number";
        else if(type.Equals(typeof(DateTime)))
            columnTypes[j] = "DateTime";
        else
            columnTypes[j] = "String";
    }
    return columnTypes;
}

/// <summary>
/// Emits one worksheet per table: a Column element per column carrying its type-based style, a
/// caption row, then one row per DataRow. ExpandedRowCount adds one for the caption row, so 10 data
/// rows give 11.
/// </summary>
private void WriteTable(DataTable table)
{
    int columns = table.Columns.Count;
    int rows = table.Rows.Count;

    int i = 0;
    int j = 0;
    string[] columnTypes = GetColumnTypes(table);

    writer.WriteStartElement("Worksheet");
    writer.WriteAttributeString("ss:Name", table.TableName);

    writer.WriteStartElement("WorksheetOptions");
    writer.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:excel");
    writer.WriteElementString("ProtectObjects", "False");
    writer.WriteElementString("ProtectScenarios", "False");
    writer.WriteEndElement();

    writer.WriteStartElement("Table");
    writer.WriteAttributeString("ss:ExpandedColumnCount", columns.ToString());
    writer.WriteAttributeString("ss:ExpandedRowCount", (rows + 1).ToString());
    writer.WriteAttributeString("x:FullColumns", "1");
    writer.WriteAttributeString("x:FullRows", "1");
    for(i = 0; i < columns; i++)
    {
        writer.WriteStartElement("Column");
        // Spreadsheet column indexes start at 1, so loop index 0 becomes column 1.
        writer.WriteAttributeString("ss:Index", (i + 1).ToString());
        writer.WriteAttributeString("ss:StyleID", columnTypes[i]);
        writer.WriteAttributeString("ss:AutoFitWidth", "1");
        writer.WriteEndElement();
    }

    writer.WriteStartElement("Row");
    for(i = 0; i < columns; i++)
        WriteCell("CB", "String", table.Columns[i].Caption);
    writer.WriteEndElement();

    DataRowCollection rowCollection = table.Rows;
    for(i = 0; i < rows; i++)
    {
        DataRow dataRow = rowCollection[i];

        writer.WriteStartElement("Row");
        for(j = 0; j < columns; j++)
        {
            // DateTime values are formatted by GetDateValue; every other value is written in the
            // invariant culture, so DBNull gives an empty string.
            string s = dataRow[j].GetType().Equals(typeof(System.DateTime)) ? GetDateValue((System.DateTime)dataRow[j]) : Convert.ToString(dataRow[j], System.Globalization.CultureInfo.InvariantCulture);
            // The column's type name serves as both the cell style and ss:Type, so a Number column
            // gets the right-aligned #,##0 style; an empty DBNull cell is typed String.
            WriteCell(columnTypes[j], dataRow[j] == DBNull.Value ? "String" : columnTypes[j], s);
        }
        writer.WriteEndElement();
    }
    writer.WriteEndElement();

    writer.WriteEndElement();
}

/// <summary>
/// Cell with an explicit style; the two-argument overload below leaves out ss:StyleID.
/// </summary>
private void WriteCell(string style, string dataType, string value)
{
    writer.WriteStartElement("Cell");
    writer.WriteAttributeString("ss:StyleID", style);
    writer.WriteStartElement("Data");
    writer.WriteAttributeString("ss:Type", dataType);
    // WriteString escapes markup characters in the value.
    writer.WriteString(value);
    writer.WriteEndElement();
    writer.WriteEndElement();
}

private void WriteCell(string dataType, string value)
{
    writer.WriteStartElement("Cell");
    writer.WriteStartElement("Data");
    writer.WriteAttributeString("ss:Type", dataType);
    writer.WriteString(value);
    writer.WriteEndElement();
    writer.WriteEndElement();
}

/// <summary>
/// Formats as yyyy-MM-ddTHH:mm:ss.fff with zero padding on every field except the year: month 3
/// becomes 03 and hour 9 becomes 09.
/// </summary>
private string GetDateValue(DateTime dt)
{
    System.Text.StringBuilder sb = new System.Text.StringBuilder(15);

    sb.Append(dt.Year.ToString());
    sb.Append('-');
    sb.Append((dt.Month < 10 ? "0" : "") + dt.Month.ToString());
    sb.Append('-');
    sb.Append((dt.Day < 10 ? "0" : "") + dt.Day.ToString());
    sb.Append('T');
    sb.Append((dt.Hour < 10 ? "0" : "") + dt.Hour.ToString());
    sb.Append(':');
    sb.Append((dt.Minute < 10 ? "0" : "") + dt.Minute.ToString());
    sb.Append(':');
    sb.Append((dt.Second < 10 ? "0" : "") + dt.Second.ToString());
    sb.Append('.');
    // Two checks pad milliseconds to three digits: 7 passes both and gets 00 for 007, and 45
    // passes only the first and gets 0 for 045.
    sb.Append((dt.Millisecond < 100 ? "0" : "") + (dt.Millisecond < 10 ? "0" : "") + dt.Millisecond.ToString());

    return sb.ToString();
}

#endregion
}
}
