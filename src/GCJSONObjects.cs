/*
 * One JSON value parsed from text: an object (keys and list hold its names and values in order),
 * an array (list holds its items), a string (str), a number (n), a boolean (b) or null. Items in
 * list are GCJSONObjects and items in keys are strings, so callers cast them. Text that is empty or
 * not valid JSON gives a NULL value with empty lists instead of an error. ToString writes the value
 * back as compact JSON text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public class GCJSONObjects
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public ArrayList list = new ArrayList();
	public ArrayList keys = new ArrayList();
	public string str;
	public double n;
	public bool b;

	private GCJSONObjects(){ }

	public GCJSONObjects(string text)
	{
		int pos = 0;
		GCJSONObjects parsed = text == null ? null : Parse(text, ref pos);
		if(parsed != null && SkipBlanks(text, pos) == text.Length)
		{
			type = parsed.type;
			list = parsed.list;
			keys = parsed.keys;
			str = parsed.str;
			n = parsed.n;
			b = parsed.b;
		}
	}

	private static int SkipBlanks(string text, int pos)
	{
		while(pos < text.Length && char.IsWhiteSpace(text[pos]))
			pos++;
		return pos;
	}

	// Reads one value starting at pos and moves pos past it; null when the text is not valid there.
	private static GCJSONObjects Parse(string text, ref int pos)
	{
		pos = SkipBlanks(text, pos);
		if(pos >= text.Length)
			return null;
		GCJSONObjects obj = new GCJSONObjects();
		char c = text[pos];
		if(c == '{' || c == '[')
		{
			obj.type = c == '{' ? Type.OBJECT : Type.ARRAY;
			char close = c == '{' ? '}' : ']';
			pos = SkipBlanks(text, pos + 1);
			if(pos < text.Length && text[pos] == close)
			{
				pos++;
				return obj;
			}
			while(true)
			{
				if(obj.type == Type.OBJECT)
				{
					pos = SkipBlanks(text, pos);
					string key = pos < text.Length && text[pos] == '"' ? ReadString(text, ref pos) : null;
					pos = SkipBlanks(text, pos);
					if(key == null || pos >= text.Length || text[pos] != ':')
						return null;
					pos++;
					obj.keys.Add(key);
				}
				GCJSONObjects item = Parse(text, ref pos);
				if(item == null)
					return null;
				obj.list.Add(item);
				pos = SkipBlanks(text, pos);
				if(pos >= text.Length)
					return null;
				if(text[pos++] == close)
					return obj;
				if(text[pos - 1] != ',')
					return null;
			}
		}
		if(c == '"')
		{
			obj.type = Type.STRING;
			obj.str = ReadString(text, ref pos);
			return obj.str == null ? null : obj;
		}
		foreach(string word in new string[] { "true", "false", "null" })
		{
			if(string.CompareOrdinal(text, pos, word, 0, word.Length) == 0)
			{
				pos += word.Length;
				obj.type = word == "null" ? Type.NULL : Type.BOOL;
				obj.b = word == "true";
				return obj;
			}
		}
		int start = pos;
		while(pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
			pos++;
		obj.type = Type.NUMBER;
		if(pos > start && (text[start] == '-' || char.IsDigit(text[start]))
			&& double.TryParse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out obj.n))
			return obj;
		return null;
	}

	// Reads a quoted string at pos, undoing its escapes; null when it is not closed or badly escaped.
	private static string ReadString(string text, ref int pos)
	{
		StringBuilder sb = new StringBuilder();
		for(pos++; pos < text.Length; pos++)
		{
			char c = text[pos];
			if(c == '"')
			{
				pos++;
				return sb.ToString();
			}
			if(c != '\\')
			{
				sb.Append(c);
				continue;
			}
			if(++pos >= text.Length)
				return null;
			switch(text[pos])
			{
			case 'b': sb.Append('\b'); break;
			case 'f': sb.Append('\f'); break;
			case 'n': sb.Append('\n'); break;
			case 'r': sb.Append('\r'); break;
			case 't': sb.Append('\t'); break;
			case 'u':
				int code;
				if(pos + 4 >= text.Length || !int.TryParse(text.Substring(pos + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
					return null;
				sb.Append((char)code);
				pos += 4;
				break;
			default: sb.Append(text[pos]); break;
			}
		}
		return null;
	}

	private static string Quote(string s)
	{
		StringBuilder sb = new StringBuilder("\"");
		foreach(char c in s)
		{
			if(c == '"' || c == '\\')
				sb.Append('\\').Append(c);
			else if(c < ' ')
				sb.Append("\\u").Append(((int)c).ToString("x4"));
			else
				sb.Append(c);
		}
		return sb.Append('"').ToString();
	}

	public override string ToString()
	{
		switch(type)
		{
		case Type.STRING:
			return Quote(str);
		case Type.NUMBER:
			return n.ToString("R", CultureInfo.InvariantCulture);
		case Type.BOOL:
			return b ? "true" : "false";
		case Type.OBJECT:
		case Type.ARRAY:
			StringBuilder sb = new StringBuilder(type == Type.OBJECT ? "{" : "[");
			for(int i = 0; i < list.Count; i++)
			{
				if(i > 0)
					sb.Append(',');
				if(type == Type.OBJECT)
					sb.Append(Quote((string)keys[i])).Append(':');
				sb.Append(list[i].ToString());
			}
			return sb.Append(type == Type.OBJECT ? "}" : "]").ToString();
		}
		return "null";
	}
}
