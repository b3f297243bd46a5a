/*
 * Writes a service call's result as a SOAP envelope over the context's output stream. Start must
 * run first to create the writer. WriteHeader opens Envelope and Body and, optionally, the atom's
 * Response element; WriteParameters and WriteDetail fill it. WriteFooter must get the same
 * writeResponseTag flag so the open elements close in order. WriteTicket and WriteException each
 * emit a complete envelope on their own, and End flushes and closes the writer.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using MS.Services.Configuration;

namespace MS.Services.Generators
{
	[ConfigurationElementType(typeof(WebServiceGeneratorData))]
	public class WebServiceGenerator : BaseGenerator
	{
		/// <summary>
		/// Prefix bound to the service's target namespace in WriteHeader; the element names below
		/// spell it as "m:" literally.
		/// </summary>
		internal const string ns = "m";
        
		XmlTextWriter writer;
		string extension;
		string mimeType;
        WebServiceDataSetType dataSetType;

		public WebServiceGenerator(GeneratorData generatorData)
		{
            WebServiceGeneratorData soapGeneratorData = generatorData as WebServiceGeneratorData;
			extension = soapGeneratorData.Extension;
			mimeType = soapGeneratorData.MimeType;
            dataSetType = soapGeneratorData.DataSetType;
		}

		public override string Extension
		{
			get{ return extension; }
		}

		public override string MimeType
        {
			get{ return mimeType; }
		}

		public override void Start(IBriteZaContext context)
		{
			base.Start(context);
            // The StreamWriter applies the context's encoding to everything the XML writer
            // produces.
            writer = new XmlTextWriter( new StreamWriter( context.BaseStream, context.Encoding) );
		}
		public override void WriteHeader(bool writeResponseTag)
		{
			writer.WriteStartDocument(false);
			writer.WriteStartElement("soap:Envelope");

			// envelope attributes
            writer.WriteAttributeString("xmlns:soap", "http://schemas.xmlsoap.org/soap/envelope/");
            writer.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
			writer.WriteAttributeString("xmlns:m", Service.TargetNamespace);
			
			writer.WriteStartElement("soap:Body");

			// When set, results are wrapped in an element such as m:GetItemsResponse for an atom
			// named GetItems.
			if(writeResponseTag)
				writer.WriteStartElement("m:"+ Atom.Name + "Response");
		}

		public override void WriteDetail(DataSet dataSet)
		{
			if(Atom.ReturnDataSet)
			{
				writer.WriteStartElement("m:" + Atom.Name + "Result");

				// Changes the caller's DataSet so its XML carries the service namespace.
				dataSet.Namespace = Service.TargetNamespace;

                // DiffGram mode writes the inline schema followed by the diffgram; any other
                // setting writes the rows without a schema.
                if (dataSetType == WebServiceDataSetType.DiffGram)
                {
                    dataSet.WriteXmlSchema(writer);
                    dataSet.WriteXml(writer, XmlWriteMode.DiffGram);
                }
                else
					dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);

				writer.WriteEndElement();
			}
		}

		public override void WriteParameters()
		{
			Hashtable parameters = Context.Parameters.ExecutionCollection;

			foreach(ParameterData parameter in Atom.Parameters)
			{
				// Only Output and Return parameters are echoed: an Output parameter Total holding
				// 5 becomes <m:Total>5</m:Total>, and a missing or null value gives an empty
				// element.
				if(parameter.Direction == ParameterDirection.Output ||
				   parameter.Direction == ParameterDirection.Return)
				{
					object data = parameters[parameter.Name];
					writer.WriteElementString("m:" + parameter.Name, data == null ? "" : data.ToString());
				}
			}
		}

		public override void WriteFooter(bool writeResponseTag)
		{
			if(writeResponseTag)
				writer.WriteEndElement();

			// Closes Body, then Envelope.
			writer.WriteEndElement();
			writer.WriteEndElement();
            writer.WriteEndDocument();
		}

		public override void WriteTicket(string ticket)
		{
			WriteHeader(true);
   
			writer.WriteElementString("m:Ticket", ticket);

			WriteFooter(true);
		}
        public override void WriteRaw(string text)
        {
            writer.WriteRaw(text);
        }

		public override void WriteException(Exception ex)
		{
			// false keeps the Response element out, so the Fault sits directly in Body.
			WriteHeader(false);
        
			writer.WriteStartElement("soap:Fault");
            
			// Service exceptions put their status text in faultstring and their message in detail;
			// other exceptions give only the message.
			if(ex is BriteZaException)
			{
				BriteZaException briteZaException = ex as BriteZaException;

				writer.WriteElementString("faultcode", "soap:Server");
				writer.WriteElementString("faultstring", briteZaException.StatusText);
				writer.WriteElementString("detail", briteZaException.Message);
			}
			else
			{
				writer.WriteElementString("faultcode", "soap:Server");
				writer.WriteElementString("faultstring", ex.Message);
			}
			writer.WriteEndElement();

			WriteFooter(false);
		}

		public override void End()
		{
			// Flush comes before Close so buffered StreamWriter output reaches the stream.
			writer.Flush();
			writer.Close();
		}
    }
}
