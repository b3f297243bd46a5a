/*
 * Writes JSON text step by step to a TextWriter. A single firstElement flag decides whether a
 * comma goes before the next value or member. indentString grows and shrinks with nesting to lay
 * out indented output. Errors and warnings are gathered as strings and written out at the end.
 * Calls go in the order WriteStartDocument, then objects, arrays, values and properties, then
 * WriteEndDocument, then Close or Dispose.
 */
#region Using Directives
using System;
using System.IO;
using System.Collections;
#endregion

namespace MS.Services.Generators.JSONClasses {
	public class JSONTextWriter : IDisposable {
		#region Constants
		private const string version = "JSON 1.0";
		#endregion

		#region Variables
		private bool indent = true;
		private TextWriter writer;
		/// <summary>
		/// True just after a container opens, so its first member gets no comma. WriteEnd sets it
		/// false so a sibling after a closed container does get one.
		/// </summary>
		private bool firstElement = true;
		/// <summary>
		/// Starts at one tab, so top-level members are indented one level.
		/// </summary>
		private string indentString = "\t";

		/// <summary>
		/// Filled by WriteError and WriteWarning, and written by WriteEndDocument as string arrays
		/// named Errors and Warnings.
		/// </summary>
		private ArrayList errors = new ArrayList();
		private ArrayList warnings = new ArrayList();

		private string objectName = "";
		#endregion

		#region Programmer-Defined Functions
		private void Prepare() {
		}
		#endregion

		#region Constructors
		public JSONTextWriter(TextWriter writer) {
			this.writer = writer;
			this.Prepare();
		}

		public JSONTextWriter(Stream stream, System.Text.Encoding encoding) {
			this.writer = new StreamWriter(stream, encoding);
			this.Prepare();
		}

		public JSONTextWriter(Stream stream)
			: this(stream, System.Text.Encoding.UTF8) {
		}

		/// <summary>
		/// False overwrites any existing file.
		/// </summary>
		public JSONTextWriter(string fileName, System.Text.Encoding encoding) {
			this.writer = new StreamWriter(fileName, false, encoding);
			this.Prepare();
		}

		public JSONTextWriter(string fileName)
			: this(fileName, System.Text.Encoding.UTF8) {
		}
		#endregion

		#region JSONTextWriter Functions
		public void Flush() {
			this.writer.Flush();
		}

		public void Close() {
			this.writer.Flush();
			this.writer.Close();
		}
		#endregion

		#region Programmer-Visible Functions
		/// <summary>
		/// Must be called first: it opens the root brace and clears any errors and warnings and the
		/// comma state from an earlier document.
		/// </summary>
		public void WriteStartDocument(string objectName, bool indent) {
			this.indent = indent;
			this.objectName = objectName;
			this.errors.Clear();
			this.warnings.Clear();
			this.firstElement = true;

			this.writer.Write("{");
		}

		/// <summary>
		/// The ObjectName, Errors and Warnings entries are written as trailing members. They go
		/// through the usual comma logic, so a comma goes before them if the root already holds
		/// members.
		/// </summary>
		public void WriteEndDocument() {
			if (objectName.Length > 0)
				WriteProperty("ObjectName", objectName);

			if (errors.Count > 0)
				WriteArray("Errors", this.errors);

			if (warnings.Count > 0)
				WriteArray("Warnings", this.warnings);
			if (this.indent) {
				this.writer.Write("\r\n");
			}

			this.writer.Write("}");
		}

		public void WriteStartObject() {
			WriteStartObject("");
		}

		public void WriteStartObject(string name) {
			WriteStart(name, "{");
		}

		public void WriteEndObject() {
			WriteEnd("}");
		}

		public void WriteStartArray() {
			WriteStartArray("");
		}

		public void WriteStartArray(string name) {
			WriteStart(name, "[");
		}

		public void WriteEndArray() {
			WriteEnd("]");
		}

		public void WriteError(string message) {
			this.errors.Add(message);
		}

		public void WriteWarning(string message) {
			this.warnings.Add(message);
		}

		/// <summary>
		/// Writes nothing when indenting is off.
		/// </summary>
		public void WriteComment(string message) {
			if (this.indent)
				this.writer.Write("\r\n/*" + message + "*/\r\n");
		}

		/// <summary>
		/// Each element is turned into a quoted string through ToString, so a null element throws.
		/// </summary>
		public void WriteArray(string name, ArrayList array) {
			this.WriteStartArray(name);
			for (int i = 0; i < array.Count; i++)
				this.WriteValue(array[i].ToString());
			this.WriteEndArray();
		}

		public void WriteArray(string name, Array array) {
			this.WriteStartArray(name);
			for (int i = 0; i < array.Length; i++)
				this.WriteValue(array.GetValue(i).ToString());
			this.WriteEndArray();
		}

		public void WriteValue(bool value) {
			this.WriteV(value ? "true" : "false");
		}

		public void WriteValue(int value) {
			this.WriteV(value.ToString());
		}

		public void WriteValue(DateTime value) {
			WriteV(JSONUtility.GetDateString(value));
		}

		/// <summary>
		/// Invariant culture keeps a '.' as the decimal point, so 1.5 is written as 1.5 and never
		/// as 1,5.
		/// </summary>
		public void WriteValue(double value) {
			this.WriteV(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void WriteValue(string value) {
			this.WriteV(JSONUtility.Enquote(value));
		}

		/// <summary>
		/// Unlike WriteRaw, this writes a comma first when one is needed and updates the comma
		/// state.
		/// </summary>
		public void WriteRawElement(string value) {
			this.WriteV(value);
		}

		public void WriteRaw(string value) {
			this.writer.Write(value);
		}


		public void WriteProperty(string name, bool value) {
			this.WriteP(name, value ? "true" : "false");
		}

		public void WriteProperty(string name, int value) {
			this.WriteP(name, value.ToString());
		}

		public void WriteProperty(string name, DateTime value) {
			WriteP(name, JSONUtility.GetDateString(value));
		}

		public void WriteProperty(string name, double value) {
			this.WriteP(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// A null value is written as the bare literal null.
		/// </summary>
		public void WriteProperty(string name, string value) {
			this.WriteP(name, value == null ? "null" : JSONUtility.Enquote(value));
		}

		public void WriteFunction(string value) {
			WriteFunction("",value);
		}

		/// <summary>
		/// The value is written unquoted. When indenting, it is wrapped in a newline followed by a
		/// tab plus the current indent.
		/// </summary>
		public void WriteFunction(string name, string value) {
			string tab = (this.indent ? "\r\n\t" + this.indentString : "");
			this.WriteP(name, value == null ? "null" : tab + value + tab);
		}
		#endregion

		#region JSONTextWriter Functions
		/// <summary>
		/// With indenting and indentString "\t", WriteStartObject("a") writes a newline, a tab,
		/// then "a" :  { followed by a newline and two tabs. indentString is now "\t\t".
		/// </summary>
		private void WriteStart(string name, string type) {
			this.WriteN(name);

			if (this.indent) {
				this.IncrementIndent();
				this.writer.Write(" " + type + "\r\n");
				this.writer.Write(this.indentString);
			} else
				this.writer.Write(type);
			this.firstElement = true;
		}

		private void WriteEnd(string type) {
			if (this.indent) {
				// The indent is taken back before the newline, so the closing bracket lines up
				// with its parent's members.
				this.DecrementIndent();
				this.writer.Write("\r\n");
				this.writer.Write(this.indentString);
			}

			this.writer.Write(type);
			this.firstElement = false;
		}

		private void WriteV(string value) {
			if (!this.firstElement) {
				this.writer.Write(",");
			}
			this.firstElement = false;

			this.writer.Write(value);
		}

		/// <summary>
		/// The value is written as given; callers pass it already quoted or formatted.
		/// </summary>
		private void WriteP(string name, string value) {
			this.WriteN(name);
			this.writer.Write(value);
		}

		private void WriteN(string name) {
			if (!this.firstElement) {
				this.writer.Write(",");
			}
			this.firstElement = false;

			// An empty name writes no key, as for array elements and unnamed objects.
			if (name.Length > 0) {
				if (this.indent) {
					this.writer.Write("\r\n");
					this.writer.Write(this.indentString);
				}
				this.writer.Write(JSONUtility.Enquote(name));
				this.writer.Write(this.indent ? " : " : ":");
			}
		}

		private void IncrementIndent() {
			this.indentString += "\t";
		}

		private void DecrementIndent() {
			// The indent never shrinks below an empty string.
			if (this.indentString.Length > 0)
				this.indentString = this.indentString.Remove(0, 1);
		}
		#endregion


		#region IDisposable Members

		/// <summary>
		/// Closing a StreamWriter flushes buffered text and closes its stream.
		/// </summary>
		public void Dispose() {
			if (writer != null) {
				writer.Close();
			}
		}

		#endregion
	}
}
