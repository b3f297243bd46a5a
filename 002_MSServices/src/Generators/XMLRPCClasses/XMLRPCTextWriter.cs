/*
 * Produces XML-RPC methodResponse documents on top of an XmlTextWriter. A normal response is
 * written as WriteStartDocument, then WriteStartContent, then a single value, then
 * WriteEndContent, WriteEndDocument and Close. WriteFault takes the place of the content section.
 * The integer element name chosen in WriteStartDocument is shared by integer values and fault
 * codes. WriteSimpleObject chooses the XML-RPC element from the value's runtime type, recursing
 * through arrays, ArrayLists and dictionaries.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections;
using System.Collections.Specialized;

namespace MS.Services.Generators.XMLRPCClasses
{
	public class XMLRPCTextWriter
	{
		//http://www.oasis-open.org/cover/xml-rpc-clean.txt
		private XmlTextWriter writer;
		private void Prepare()
		{
			
		}
		/// <summary>
		/// Stays "int" unless WriteStartDocument picks "i4".
		/// </summary>
		private string intTypeString = "int"; 
		public XMLRPCTextWriter(XmlTextWriter writer)
		{
			this.writer	= writer;
			Prepare();
		}
		public XMLRPCTextWriter(Stream  stream, Encoding encoding)
		{
			// Close closes this XmlTextWriter, which also closes the StreamWriter and the stream
			// beneath it.
			writer = new XmlTextWriter(new StreamWriter(stream, encoding));
			Prepare();
		}
		public XMLRPCTextWriter(Stream stream) : this(stream, Encoding.UTF8){}
		public XMLRPCTextWriter(string  fileName, Encoding encoding)
		{
			// false means an existing file is overwritten.
			writer = new XmlTextWriter(new StreamWriter(fileName, false, encoding));
			Prepare();
		}
		public XMLRPCTextWriter(string fileName) : this(fileName, Encoding.UTF8){}

		public void Flush()
		{
			writer.Flush();
		}
		public void Close()
		{
			writer.Flush();
			writer.Close();
		}

		public void WriteStartDocument(bool indent, XMLRPCIntType intType)
		{
			writer.Formatting = indent ? Formatting.Indented : Formatting.None;
			// Any XMLRPCIntType other than Int selects "i4".
			intTypeString = intType == XMLRPCIntType.Int ? "int" : "i4";
			writer.WriteStartDocument();
		}
		/// <summary>
		/// Opens four nested elements, and WriteEndContent closes them in reverse order. Between
		/// the two calls, the caller writes the value's content.
		/// </summary>
		public void WriteStartContent()
		{
			writer.WriteStartElement("methodResponse"); 
			writer.WriteStartElement("params"); 
			writer.WriteStartElement("param"); 
			writer.WriteStartElement("value"); 
		}
		public void WriteEndContent()
		{
			writer.WriteEndElement();
			writer.WriteEndElement(); 
			writer.WriteEndElement(); 
			writer.WriteEndElement(); 
		}
		public void WriteEndDocument()
		{
			writer.WriteEndDocument();
		}
		public void WriteComment(string message)
		{
			writer.WriteComment(message);
		}
		/// <summary>
		/// Writes a complete methodResponse/fault/value/struct with two members: the code as an
		/// integer element and the message as a string element. The eight end calls close the four
		/// outer elements and, within each member, the value and member elements.
		/// </summary>
		public void WriteFault(int faultCode, string faultString)
		{
			writer.WriteStartElement("methodResponse");
			writer.WriteStartElement("fault");
			writer.WriteStartElement("value");
			writer.WriteStartElement("struct");

			writer.WriteStartElement("member");
            writer.WriteElementString("name","faultCode");
			writer.WriteStartElement("value");
			writer.WriteElementString(intTypeString,  faultCode.ToString());
			writer.WriteEndElement();
			writer.WriteEndElement();
			
			writer.WriteStartElement("member");
			writer.WriteElementString("name","faultString");
			writer.WriteStartElement("value");
			writer.WriteElementString("string", faultString);
			writer.WriteEndElement();
			writer.WriteEndElement();
			
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		public void WriteRaw(string text)
		{
			// WriteRaw writes the text without escaping, so it must already be valid XML.
			writer.WriteRaw(text);
		}

		public void WriteStartParam()
		{
			writer.WriteStartElement("param"); 
		}

		public void WriteEndParam()
		{
			writer.WriteEndElement();
		}

		public void WriteStartValue()
		{
			writer.WriteStartElement("value");
		}

		public void WriteEndValue()
		{
			writer.WriteEndElement();
		}

		public void WriteStartArray()
		{
			writer.WriteStartElement("array"); 
			writer.WriteStartElement("data"); 
		}

		public void WriteEndArray()
		{
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void WriteStartStruct()
		{
			writer.WriteStartElement("struct");
		}

		public void WriteEndStruct()
		{
			writer.WriteEndElement();
		}

		/// <summary>
		/// Leaves the member open after writing its name. The caller writes the value and then
		/// calls WriteEndMember.
		/// </summary>
		public void WriteStartMember(string name)
		{
			writer.WriteStartElement("member");
			writer.WriteElementString("name", name);
		}

		public void WriteEndMember()
		{
			writer.WriteEndElement();
		}

		/// <summary>
		/// Unlike WriteStartMember, this writes the whole member, wrapping the value in its own
		/// value element.
		/// </summary>
		public void WriteMember(string name, object value)
		{
			writer.WriteStartElement("member");
			writer.WriteElementString("name", name);
			writer.WriteStartElement("value");
			WriteSimpleObject(value);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void WriteStruct(Hashtable dict)
		{
			WriteStartStruct();
			foreach(DictionaryEntry d in dict)
				WriteMember(d.Key.ToString(), d.Value);
			WriteEndStruct();
		}
		
		/// <summary>
		/// StringDictionary stores its keys in lowercase, so member names come out lowercased.
		/// </summary>
		public void WriteStruct(StringDictionary dict)
		{
			WriteStartStruct();
			foreach(DictionaryEntry d in dict)
				WriteMember(d.Key.ToString(), d.Value);
			WriteEndStruct();
		}

		public void WriteArray(string [] array)
		{
			WriteStartArray();
			for(int i=0; i<array.Length; i++)
			{
				// Each array item gets its own value element inside array/data.
				writer.WriteStartElement("value");
				WriteValue(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}

		public void WriteArray(int [] array)
		{
			WriteStartArray();
			for(int i=0; i<array.Length; i++)
			{
				writer.WriteStartElement("value");
				WriteValue(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}
		public void WriteArray(bool [] array)
		{
			WriteStartArray();
			for(int i=0; i<array.Length; i++)
			{
				writer.WriteStartElement("value");
				WriteValue(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}
		public void WriteArray(double [] array)
		{
			WriteStartArray();
			for(int i=0; i<array.Length; i++)
			{
				writer.WriteStartElement("value");
				WriteValue(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}
		public void WriteArray(DateTime [] array)
		{
			WriteStartArray();
			for(int i=0; i<array.Length; i++)
			{
				writer.WriteStartElement("value");
				WriteValue(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}
		public void WriteArray(ArrayList array)
		{
			WriteStartArray();
			for(int i=0; i<array.Count; i++)
			{
				writer.WriteStartElement("value");
				WriteSimpleObject(array[i]);
				writer.WriteEndElement();
			}
			WriteEndArray();
		}

		public void WriteValue(bool value)
		{
			// XML-RPC booleans are written as 1 or 0.
			writer.WriteElementString("boolean", value ? "1" : "0");
		}

		public void WriteValue(int value)
		{
			writer.WriteElementString(intTypeString,  value.ToString());
		}
		public void WriteValue(DateTime value)
		{
			// Writes year, month and day digits, a T, then hours, minutes and seconds, with no
			// time zone and no fractional seconds.
			writer.WriteElementString("dateTime.iso8601", value.ToString("yyyyMMdd'T'HH':'mm':'ss", DateTimeFormatInfo.InvariantInfo));
		}
		public void WriteValue(double value)
		{
			// The invariant culture keeps '.' as the decimal point whatever the server's culture.
			writer.WriteElementString("double",  value.ToString(CultureInfo.InvariantCulture));
		}
		public void WriteValue(string value)
		{
			writer.WriteElementString("string", value);
		}
		public void WriteValue(byte[] bytes)
		{
			writer.WriteStartElement("base64");
			writer.WriteBase64(bytes, 0, bytes.Length);
			writer.WriteEndElement();
		}
		/// <summary>
		/// The checks run in order. short and byte are widened to int, and char becomes a
		/// one-character string. Unmatched types fall through to ToString as a string, while a null
		/// value reaches that final ToString call and throws NullReferenceException.
		/// </summary>
		public void WriteSimpleObject(object v)
		{
			if(v is string)
			{
				WriteValue(v as string);
			}
			else if(v is System.Byte[])
			{
				WriteValue((byte [])v);
			}
			else if(v is int)
			{
				WriteValue((int)v);
			}
			else if(v is short)
			{
				WriteValue((int)(short)v);
			}
			else if(v is char)
			{
				WriteValue(v.ToString());
			}
			else if(v is byte)
			{
				WriteValue((int)(byte)v);
			}
			else if(v is double)
			{
				WriteValue((double)v);
			}
			else if(v is DateTime)
			{
				WriteValue((DateTime)v);
			}
			else if(v is bool)
			{
				WriteValue((bool)v);
			}
			else if(v is Array)
			{
				// short[] is converted to int[] before writing. An array of any element type not
				// checked here writes nothing inside the enclosing value.
				if(v is string[])
					WriteArray((string[])v);
				if(v is int[])
					WriteArray((int[])v);
				if(v is short[])
					WriteArray(Array.ConvertAll((short[])v, s => (int)s));
				if(v is double[])
					WriteArray((double[])v);
				if(v is DateTime[])
					WriteArray((DateTime[])v);
				if(v is bool[])
					WriteArray((bool[])v);
			}
			else if(v is ArrayList)
			{
				WriteArray((ArrayList)v);
			}
			else if(v is Hashtable)
			{
				WriteStruct((Hashtable)v);
			}
			else if(v is StringDictionary)
			{
				WriteStruct((StringDictionary)v);
			}
			else
			{
				// Any type not matched above is written as a string element containing its
				// ToString result.
				WriteValue(v.ToString());
			}
		}
	}
}
