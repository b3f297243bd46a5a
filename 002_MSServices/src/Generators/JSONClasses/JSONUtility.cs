/*
 * Turns .NET values into JSON literal text. GetValue chooses a format from the runtime type,
 * delegating strings to Enquote and dates to GetDateString. Unmatched types are quoted from their
 * ToString.
 */
using System;
using System.Text;
using MS.Services.Configuration;

namespace MS.Services.Generators.JSONClasses
{
	public class JSONUtility
	{
		public static string GetDateString(DateTime value)
		{
			// The argument indices put the month first, then the day and year, without zero
			// padding, so minute 7 prints as 7. The result includes its own quote marks.
			return String.Format("\"{1}/{2}/{0} {3}:{4}:{5}\"", value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
		}

		public static string GetValue(object data)
		{
			if (data is string) 
				return Enquote((string)data);
			else if (data is bool) 
			{
				bool b = (bool)data; 
				if (b == true)	
					return "true";
				else
					return "false";
			}
			else if (data is int || data is byte || data is Int16 || data is Int64) 
				return data.ToString();
			else if (data is DateTime) 
				return GetDateString((DateTime)data);
			else if (data == null || data == DBNull.Value) 
				return "null";
			else 
			{
				// eat any error from this last minute ditch effort 
				try {return Enquote(data.ToString()); } catch (Exception) {}
			}

			// Reached only when ToString throws inside the final branch.
			return "UNKNOWN";
		}

		public static string Enquote(string s)
		{
			if (s == null || s.Length == 0) 
				return "\"\"";

			char         c;
			string       t;
			StringBuilder sb;

			int length = s.Length;
			sb = new StringBuilder(length + 4);
			sb.Append('"');
			for (int i = 0; i < length; i += 1) 
			{
				c = s[i];
				if ((c == '\\') || (c == '"')) 
				{
					sb.Append('\\');
					sb.Append(c);
				} 
				else if (c == '\b') 
					sb.Append("\\b");
				else if (c == '\t') 
					sb.Append("\\t");
				else if (c == '\n') 
					sb.Append("\\n");
				else if (c == '\f') 
					sb.Append("\\f");
				else if (c == '\r') 
					sb.Append("\\r");
				else 
				{
					if (c < ' ') 
					{
						t = "000" + ((int)c).ToString("x");
						sb.Append("\\u" + t.Substring(t.Length - 4));
					} 
					else 
					{
						sb.Append(c);
					}
				}
			}
			sb.Append('"');
			return sb.ToString();
		}			
	}
}
