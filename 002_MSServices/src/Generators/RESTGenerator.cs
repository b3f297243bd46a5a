/*
 * Writes a service call's result as a plain XML document: WriteHeader opens the atom's Response
 * element, WriteDetail writes the DataSet inside a Result element and WriteParameters the output
 * parameters; WriteTicket and WriteException each emit a complete document. With an XSLT manager
 * named, the document is kept in memory and End writes its transform to the context's stream.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;
using CYVALIX.EnterpriseLibrary.XSLTManager;

namespace MS.Services.Generators
{
	[ConfigurationElementType(typeof(RESTGeneratorData))]
	public class RESTGenerator : BaseGenerator
	{
		XmlTextWriter writer;
		string extension;
		string mimeType;
		string xsltManagerName;
		MemoryStream buffer;

		public RESTGenerator(GeneratorData generatorData)
		{
			RESTGeneratorData data = generatorData as RESTGeneratorData;
			extension = data.Extension;
			mimeType = data.MimeType;
			xsltManagerName = data.XsltManagerName;
		}

		public override string Extension
		{
			get { return extension; }
		}

		public override string MimeType
		{
			get { return mimeType; }
		}

		public override void Start(IBriteZaContext context)
		{
			base.Start(context);
			Stream output = context.BaseStream;
			if (!String.IsNullOrEmpty(xsltManagerName))
				output = buffer = new MemoryStream();
			writer = new XmlTextWriter(new StreamWriter(output, context.Encoding));
		}

		public override void WriteHeader(bool writeResponseTag)
		{
			writer.WriteStartDocument();
			if (writeResponseTag)
				writer.WriteStartElement(Atom.Name + "Response");
		}

		public override void WriteDetail(DataSet dataSet)
		{
			if (Atom.ReturnDataSet)
			{
				writer.WriteStartElement(Atom.Name + "Result");
				dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Output and Return parameters become elements named after them; null gives an empty one.
		/// </summary>
		public override void WriteParameters()
		{
			Hashtable parameters = Context.Parameters.ExecutionCollection;
			foreach (ParameterData parameter in Atom.Parameters)
			{
				if (parameter.Direction == ParameterDirection.Output ||
				    parameter.Direction == ParameterDirection.Return)
				{
					object data = parameters[parameter.Name];
					writer.WriteElementString(parameter.Name, data == null ? "" : data.ToString());
				}
			}
		}

		public override void WriteFooter(bool writeResponseTag)
		{
			if (writeResponseTag)
				writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		public override void WriteTicket(string ticket)
		{
			WriteHeader(true);
			writer.WriteElementString("Ticket", ticket);
			WriteFooter(true);
		}

		public override void WriteRaw(string text)
		{
			writer.WriteRaw(text);
		}

		/// <summary>
		/// Writes an Error document with the status, id and message of a service exception, or the
		/// message alone for any other exception.
		/// </summary>
		public override void WriteException(Exception ex)
		{
			WriteHeader(false);
			writer.WriteStartElement("Error");
			BriteZaException briteZaException = ex as BriteZaException;
			if (briteZaException != null)
			{
				writer.WriteElementString("Status", briteZaException.StatusText);
				writer.WriteElementString("Id", briteZaException.Id);
			}
			writer.WriteElementString("Message", ex.Message);
			writer.WriteEndElement();
			WriteFooter(false);
		}

		public override void End()
		{
			writer.Flush();
			if (buffer != null)
			{
				buffer.Position = 0;
				XSLTManager xslt = XSLTFactory.GetXSLTManager(xsltManagerName);
				using (XmlReader reader = XmlReader.Create(buffer))
				using (XmlTextWriter output = new XmlTextWriter(new StreamWriter(Context.BaseStream, Context.Encoding)))
					xslt.Transform(reader, new XsltArgumentList(), output);
			}
			writer.Close();
		}
	}
}
