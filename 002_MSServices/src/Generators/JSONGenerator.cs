/*
 * Writes an executor's results as a JSON document through JSONTextWriter. Start must run first,
 * because it creates the writer over the context's stream and encoding, and End flushes and closes
 * it. The other calls write into that one writer in the order the executor makes them; the SQL and
 * XML executors call header, detail, parameters and footer in that order. Two settings copied from
 * JSONGeneratorData shape the detail: nothing is written unless the atom asks for a DataSet, and
 * MapFieldsToRecords chooses between a row-object layout and a fields-plus-records layout.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using MS.Services.Configuration;
using MS.Services.Generators.JSONClasses;

namespace MS.Services.Generators
{
    /// <summary>
    /// Gerador de saída JSON
    /// </summary>
    [ConfigurationElementType(typeof(JSONGeneratorData))]
    public class JSONGenerator : BaseGenerator
    {

        #region Private Members

        private JSONTextWriter writer;
        private string extension;
        private string mimeType;
        private bool indentation;
        private bool mapFieldsToRecords;

        #endregion Private Members

        #region Constructors

        public JSONGenerator(GeneratorData generatorData)
        {

            // Settings are copied once here, so later changes to the configuration element do not
            // affect this instance.
            JSONGeneratorData data = generatorData as JSONGeneratorData;

            extension = data.Extension;
            mimeType = data.MimeType;
            indentation = data.Indentation;
            mapFieldsToRecords = data.MapFieldsToRecords;

            
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Inicia execucao do Generator
        /// </summary>
        public override void Start(IBriteZaContext context)
        {
            base.Start(context);

            // The writer exists only after Start. Any Write call made before Start has no writer
            // to use.
            this.writer = new JSONTextWriter(new StreamWriter(context.BaseStream, context.Encoding));
        }


        public override string Extension
        {
           get { 
                return extension;
           }
        }

        public override string MimeType
        {
            get
            {
                return mimeType;
            }
        }


        /// <summary>
        /// Writes header
        /// </summary>
        public override void WriteHeader(bool writeResponseTag)
        {
            // writeResponseTag is not used. Every header opens a document named by the
            // JSONDataSetResult resource, using the configured indentation.
            writer.WriteStartDocument(MS.Services.Properties.Resources.JSONDataSetResult, indentation);
        }

        /// <summary>
        /// Writes footer 
        /// </summary>
        public override void WriteFooter(bool writeResponseTag)
        {
            writer.WriteEndDocument();
        }


        /// <summary>
        /// Fields-plus-records layout: a "Fields" array holds each column's caption, then "Records"
        /// holds one array per row, with values in column order.
        /// </summary>
        private void WriteAsDataSet(DataTable table)
        {
            writer.WriteStartObject();

            writer.WriteStartArray("Fields");
            foreach(DataColumn column in table.Columns)
                writer.WriteValue(column.Caption);
            
            writer.WriteEndArray();

            writer.WriteStartArray("Records");

            // Percorre como se fosse uma tabela modo DataSet
            foreach (DataRow row in table.Rows)
            {
                writer.WriteStartArray();

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    object value = row[i];
                    // JSONUtility.GetValue produces the JSON text for the value. It is written raw
                    // so that it is not quoted a second time.
                    string json = JSONUtility.GetValue(value);
                    writer.WriteRawElement(json);

                }
                writer.WriteEndArray();
            }

            writer.WriteEndArray();

            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes data set
        /// </summary>
        private void WriteAsObject(DataTable table)
        {
            // Row-object layout: an "Items" array holds one object per row, keyed by column
            // caption.
            writer.WriteStartObject();

            writer.WriteStartArray("Items");

            DataColumnCollection columns = table.Columns;

            // Percorre como se fosse uma tabela
            foreach (DataRow row in table.Rows)
            {

                writer.WriteStartObject();

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    // Every value is written through ToString, so numbers and dates become strings
                    // and DBNull becomes an empty string.
                    writer.WriteProperty(columns[i].Caption, row[i].ToString());

                }
                writer.WriteEndObject();
            }

            writer.WriteEndArray();

            writer.WriteEndObject();
        }

        public override void WriteDetail(DataSet dataSet)
        {
            // With ReturnDataSet off, no detail is written at all, though the header, parameters
            // and footer still are.
            if (Atom.ReturnDataSet)
            {

                writer.WriteStartObject("DataSet");
                writer.WriteStartArray("Tables");

                // Percorre todas as tabelas de dados
                if (mapFieldsToRecords)
                {

                    // Every table goes into the single "Tables" array inside "DataSet", each in
                    // the chosen layout.
                    foreach (DataTable table in dataSet.Tables)
                    {
                        WriteAsObject(table);
                    }
                }
                else
                {
                    foreach (DataTable table in dataSet.Tables)
                    {
                        WriteAsDataSet(table);
                    }

                }

                writer.WriteEndArray();
                writer.WriteEndObject();
            }

        }

        /// <summary>
        /// Writes raw text.
        /// </summary>
        public override void WriteRaw(string text)
        {
            writer.WriteRaw(text);
        }

        /// <summary>
        /// Writes output parameters.
        /// </summary>
        public override void WriteParameters()
        {
            writer.WriteStartObject("Parameters");

            foreach (System.Collections.DictionaryEntry entry in this.Context.Parameters.ExecutionCollection)
            {
                // Every execution parameter is written, inputs included. Null values stay null
                // rather than becoming "".
                writer.WriteProperty(entry.Key.ToString(), entry.Value == null ? null : entry.Value.ToString());
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes ticket
        /// </summary>
        public override void WriteTicket(string ticket)
        {
            // A ticket forms a complete document on its own: header, one "ticket" property, then
            // footer.
            this.WriteHeader(true);
            writer.WriteProperty("ticket", ticket);
            this.WriteFooter(true);
        }

        /// <summary>
        /// Writes exception
        /// </summary>
        public override void WriteException(Exception ex)
        {
            // Wraps the message in a complete document of its own. Only ex.Message is written, not
            // the stack trace or inner exceptions.
            this.WriteHeader(false);

            writer.WriteError(ex.Message);

            this.WriteFooter(false);

        }

        /// <summary>
        /// End execution
        /// </summary>
        public override void End()
        {
            // Flushes first so that buffered text reaches the stream before the writer is closed.
            // Nothing can be written after this.
            writer.Flush();
            writer.Close();
        }

        #endregion Public Methods

    }
}
