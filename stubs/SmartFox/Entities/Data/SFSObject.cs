// Stand-in for the SmartFoxServer 2X client (Sfs2X): a key/value data object. A missing key reads as the type's
// default; a value held as text (as the server stand-in's operator gives it) is converted by the typed getter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Only int, float, bool and string values can be put and read here; the real SFSObject also
	/// holds longs, doubles, arrays and nested objects.
	/// </summary>
	public class SFSObject : ISFSObject
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void PutInt(string key, int val)
		{
			Put(key, val);
		}

		public void PutFloat(string key, float val)
		{
			Put(key, val);
		}

		public void PutBool(string key, bool val)
		{
			Put(key, val);
		}

		public void PutUtfString(string key, string val)
		{
			Put(key, val);
		}

		/// <summary>
		/// Text put by PutText is parsed here, which the real SFSObject does not do: " 3 " gives 3,
		/// "3.0" gives 3 through the whole-double check, and "3.5" throws FormatException.
		/// </summary>
		public int GetInt(string key)
		{
			object value = Get(key);
			if (value == null)
				return 0;
			string text = value as string;
			if (text == null)
				return Convert.ToInt32(value, CultureInfo.InvariantCulture);
			int result;
			if (int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				return result;
			double number;
			if (double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number == Math.Floor(number) && number >= int.MinValue && number <= int.MaxValue)
				return (int)number;
			throw Bad(key, text, "an int");
		}

		public float GetFloat(string key)
		{
			object value = Get(key);
			if (value == null)
				return 0f;
			string text = value as string;
			if (text == null)
				return Convert.ToSingle(value, CultureInfo.InvariantCulture);
			float result;
			if (float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
				return result;
			throw Bad(key, text, "a float");
		}

		public bool GetBool(string key)
		{
			object value = Get(key);
			if (value == null)
				return false;
			string text = value as string;
			if (text == null)
				return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
			text = text.Trim().ToLowerInvariant();
			if (text == "true" || text == "1")
				return true;
			if (text == "false" || text == "0")
				return false;
			throw Bad(key, (string)value, "a bool (true/false/1/0)");
		}

		public string GetUtfString(string key)
		{
			object value = Get(key);
			if (value == null)
				return null;
			return Readable(value);
		}

		// A value the operator gives as text; the typed getters convert it when the script reads it.
		internal void PutText(string key, string text)
		{
			Put(key, text);
		}

		// "KEY=VALUE KEY=VALUE", in the order the keys were first put.
		internal string Describe()
		{
			StringBuilder line = new StringBuilder();
			foreach (string key in keys)
			{
				if (line.Length > 0)
					line.Append(' ');
				line.Append(key).Append('=').Append(Quoted(Readable(values[key])));
			}
			return line.ToString();
		}

		private void Put(string key, object value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (!values.ContainsKey(key))
				keys.Add(key);
			values[key] = value;
		}

		private object Get(string key)
		{
			object value;
			values.TryGetValue(key, out value);
			return value;
		}

		private static string Readable(object value)
		{
			if (value == null)
				return "null";
			if (value is bool)
				return (bool)value ? "true" : "false";
			IFormattable formattable = value as IFormattable;
			if (formattable != null)
				return formattable.ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		private static string Quoted(string text)
		{
			foreach (char c in text)
			{
				if (char.IsWhiteSpace(c) || c == '"')
					return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			}
			return text;
		}

		private static FormatException Bad(string key, string text, string what)
		{
			return new FormatException("SFSObject key '" + key + "': '" + text + "' is not " + what);
		}
	}
}
