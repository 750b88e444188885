// Stand-in for the studio framework's MiniJSON helpers: JSON text to and from Hashtable/ArrayList/Dictionary/List.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public static class MiniJsonExtensions
{
	public static string to_json(this IDictionary obj) { return Json.serialize(obj); }

	public static string to_json(this IList obj) { return Json.serialize(obj); }

	/// Objects come back as Hashtable, arrays as ArrayList, numbers as double; null when the text is no JSON object.
	public static Hashtable hash_table_from_json(this string json) { return Json.deserialize(json) as Hashtable; }
}

internal static class Json
{
	public static string serialize(object value)
	{
		StringBuilder sb = new StringBuilder();
		write(sb, value);
		return sb.ToString();
	}

	static void write(StringBuilder sb, object value)
	{
		if (value == null) { sb.Append("null"); return; }
		if (value is string || value is char || value is Enum) { write_string(sb, value.ToString()); return; }
		if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
		if (value is IDictionary)
		{
			bool first = true;
			sb.Append('{');
			foreach (DictionaryEntry e in (IDictionary)value)
			{
				if (!first) sb.Append(',');
				first = false;
				write_string(sb, e.Key.ToString());
				sb.Append(':');
				write(sb, e.Value);
			}
			sb.Append('}');
			return;
		}
		if (value is IEnumerable)
		{
			bool first = true;
			sb.Append('[');
			foreach (object item in (IEnumerable)value)
			{
				if (!first) sb.Append(',');
				first = false;
				write(sb, item);
			}
			sb.Append(']');
			return;
		}
		if (value is float) { sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
		if (value is double) { sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
		if (value is IConvertible && value.GetType().IsPrimitive || value is decimal) { sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
		write_string(sb, value.ToString());
	}

	static void write_string(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	/// Returns null when the text is not valid JSON.
	public static object deserialize(string json)
	{
		if (json == null) return null;
		int i = 0;
		try
		{
			object value = read(json, ref i);
			skip_space(json, ref i);
			return i == json.Length ? value : null;
		}
		catch (FormatException) { return null; }
		catch (IndexOutOfRangeException) { return null; }
	}

	static void skip_space(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static object read(string s, ref int i)
	{
		skip_space(s, ref i);
		char c = s[i];
		if (c == '{')
		{
			Hashtable table = new Hashtable();
			i++;
			skip_space(s, ref i);
			if (s[i] == '}') { i++; return table; }
			while (true)
			{
				skip_space(s, ref i);
				if (s[i] != '"') throw new FormatException();
				string key = read_string(s, ref i);
				skip_space(s, ref i);
				if (s[i++] != ':') throw new FormatException();
				table[key] = read(s, ref i);
				skip_space(s, ref i);
				char next = s[i++];
				if (next == '}') return table;
				if (next != ',') throw new FormatException();
			}
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			i++;
			skip_space(s, ref i);
			if (s[i] == ']') { i++; return list; }
			while (true)
			{
				list.Add(read(s, ref i));
				skip_space(s, ref i);
				char next = s[i++];
				if (next == ']') return list;
				if (next != ',') throw new FormatException();
			}
		}
		if (c == '"') return read_string(s, ref i);
		if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
		if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
		if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static string read_string(string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		i++;
		while (true)
		{
			char c = s[i++];
			if (c == '"') return sb.ToString();
			if (c != '\\') { sb.Append(c); continue; }
			c = s[i++];
			switch (c)
			{
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
				default: sb.Append(c); break;
			}
		}
	}
}
