/*
 * Renders a query result as an RSS 2.0 document that uses the Dublin Core namespace. Start wraps
 * the context stream in an XmlTextWriter. WriteHeader opens the rss and channel elements and
 * writes the configured channel fields, WriteDetail adds one item per row of the first table,
 * WriteFooter closes both elements, and End flushes and closes the writer, so the calls must come
 * in that order. Item fields are read from each row through configured field mappings, each naming
 * one or more columns.
 */
using System.Xml;
using System.IO;
using System.Data;
using System.Text;
using MS.Services.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System;

namespace MS.Services.Generators {

	[ConfigurationElementType(typeof(RSSGeneratorData))]
	public class RSSGenerator: BaseGenerator {

		XmlTextWriter writer;
		string imageLink;
		string imageURL;
		string imageTitle;
		string feedDescription;
		string feedLanguage;
		string feedCreator;
		string feedCopyrights;
		string feedLinkAds;
		/// <summary>
		/// Maps an item field name such as title, link or guid to a '+'-separated list of column
		/// names; whether a mapping exists also decides which optional item elements are written.
		/// </summary>
		NamedElementCollection<NameValueData> fieldMappings;
		string feedLink;
		string feedTitle;
		string xslURL;
		string extension;
		string mimeType;

		public RSSGenerator( GeneratorData generatorData) {
			var data = generatorData as RSSGeneratorData;
			extension = data.Extension;
			mimeType = data.MimeType;
			imageLink = data.ImageLink;
			imageURL = data.ImageURL;
			imageTitle = data.ImageTitle;
			feedDescription = data.FeedDescription;
			feedLanguage = data.FeedLanguage;
			feedCreator = data.FeedCreator;
			feedCopyrights = data.FeedCopyrights;
			feedLinkAds = data.FeedLinkAds;
			fieldMappings = data.FieldMappings;
			feedLink = data.FeedLink;
			feedTitle = data.FeedTitle;
			xslURL = data.XslURL;
			extension = data.Extension;
			mimeType = data.MimeType;
		}

		public override string Extension {
			get { return extension; }
		}

		public override string MimeType {
			get { return mimeType; }
		}

		public override void Start( IBriteZaContext context) {
			base.Start( context);
			writer = new XmlTextWriter( new StreamWriter( context.BaseStream, context.Encoding));
		}

		/// <summary>
		/// The writeResponseTag flag is ignored: rss and channel are always opened here and left
		/// open for WriteDetail and WriteFooter.
		/// </summary>
		public override void WriteHeader( bool writeResponseTag) {
			writer.WriteStartDocument( true);
			if (xslURL != null && xslURL.Length > 0)
				writer.WriteProcessingInstruction( "xml-stylesheet", "type=\"text/xsl\" href=\"" + xslURL + "\"");
			writer.WriteStartElement( "rss");
			writer.WriteAttributeString( "version", "2.0");
			writer.WriteAttributeString( "xmlns:dc", "http://purl.org/dc/elements/1.1/");
			writer.WriteStartElement("channel");
			// The image block is written only when an image URL is set, and its width and height
			// are always 120 and 35.
			if (imageURL != null && imageURL.Length > 0) {
				writer.WriteStartElement("image");
				if (imageTitle != null && imageTitle.Length > 0)
					writer.WriteElementString("title", imageTitle);
				writer.WriteElementString("width", "120");
				writer.WriteElementString("height", "35");
				if (imageLink != null && imageLink.Length > 0)
					writer.WriteElementString("link", imageLink);
				writer.WriteElementString("url", imageURL);
				writer.WriteEndElement();
			}
			if (feedLink != null && feedLink.Length > 0)
				writer.WriteElementString("link", feedLink);
			if (feedDescription != null && feedDescription.Length > 0)
				writer.WriteElementString("description", feedDescription);
			if (feedLanguage != null && feedLanguage.Length > 0)
				writer.WriteElementString("dc:language", feedLanguage);
			if (feedCopyrights != null && feedCopyrights.Length > 0)
				writer.WriteElementString("dc:rights", feedCopyrights);
			if (feedCreator != null && feedCreator.Length > 0)
				writer.WriteElementString("dc:creator", feedCreator);
			if (feedTitle != null && feedTitle.Length > 0)
				writer.WriteElementString( "title", feedTitle);
		}

		public override void WriteDetail( DataSet dataSet) {
			// A result with no tables produces an empty channel, and tables after the first are
			// ignored.
			if (dataSet.Tables.Count > 0) {
				DataTable table = dataSet.Tables[0];

				int length = table.Rows.Count;
				DataRowCollection rows = table.Rows;
				for (int i = 0; i < length; i++) {
					writer.WriteStartElement("item");
	
					DataRow row = rows[i];
					// Title and description are always written, as empty elements when they have
					// no mapping.
					writer.WriteElementString( "title", GetValue( row, "title"));
					try {
						// Without a link mapping, the link is built by inserting the row's guid
						// value into the feedLinkAds format, so "item?id={0}" with guid "42" gives
						// "item?id=42". A null or malformed format string lands in the catch,
						// which writes fixed error text instead.
						if (fieldMappings.Get( "link") != null)
							writer.WriteElementString( "link", GetValue( row, "link"));
						else
							writer.WriteElementString( "link", String.Format( feedLinkAds, GetValue( row, "guid")));
					} catch {
						writer.WriteElementString( "link", "Error getting link!");
					}

					if (fieldMappings.Get( "guid") != null)
						writer.WriteElementString( "guid", GetValue( row, "guid"));
					if (fieldMappings.Get( "category") != null)
						writer.WriteElementString( "category", GetValue( row, "category"));
					if (fieldMappings.Get( "author") != null)
						writer.WriteElementString( "dc:creator", GetValue( row, "author"));
					if (fieldMappings.Get( "date") != null)
						writer.WriteElementString( "dc:date", GetValue( row, "date"));

					writer.WriteElementString( "description", GetValue( row, "description"));

					writer.WriteEndElement();
				}
			}
		}

		public override void WriteRaw(string text) {
			writer.WriteRaw(text);
		}

		/// <summary>
		/// Joins the mapped columns in order with no separator, so a mapping of "first+last" over
		/// the values "ab" and "cd" gives "abcd". A column missing from the row is skipped
		/// silently, and an unmapped name gives an empty string.
		/// </summary>
		private string GetValue( DataRow row, string fieldName) {
			NameValueData mapping = fieldMappings.Get( fieldName);
			StringBuilder result = new StringBuilder();
			// The check is made on the mapping's Name, but the column list comes from its Value.
			if (mapping != null && !String.IsNullOrEmpty( mapping.Name)) {
				string[] columns = mapping.Value.Split( new char[] {'+'});
				for (int i = 0; i < columns.Length; i++) {
					try {
						result.Append( row[columns[i]].ToString());
					}catch {
					}
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// RSS output has no place for output parameters or tickets, so this method and WriteTicket
		/// write nothing.
		/// </summary>
		public override void WriteParameters() {
        }

		/// <summary>
		/// The two end elements close channel and then rss, matching what WriteHeader opened.
		/// </summary>
		public override void WriteFooter( bool writeResponseTag) {
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		public override void WriteTicket( string ticket) {
		}

		/// <summary>
		/// Writes a whole document of its own, header and footer included, with a single item whose
		/// guid is Error; it gives a well-formed result only when nothing has been written yet. The
		/// title is added only for an BriteZaException.
		/// </summary>
		public override void WriteException( Exception ex) {
			WriteHeader( false);
			writer.WriteStartElement("item");
			try {
				writer.WriteElementString("guid", "Error");
				if (ex is BriteZaException) {
					writer.WriteElementString("title", (ex as BriteZaException).StatusText);
				}
				writer.WriteElementString("description", ex.Message);
			}catch{
			}
			writer.WriteEndElement();
			WriteFooter( false);
		}

		/// <summary>
		/// Closing the XmlTextWriter also closes the StreamWriter beneath it and, through that, the
		/// context's base stream.
		/// </summary>
		public override void End() {
			writer.Flush();
			writer.Close();
		}
	}
}
