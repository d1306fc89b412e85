/*
 * One JSON value parsed from text: an object (keys and list hold its names and values in order),
 * an array (list holds its items), a string (str), a number (n), a boolean (b) or null. Items in
 * list are GCJSONObjects and items in keys are strings, so callers cast them. Text that is empty or
 * not valid JSON gives a NULL value with empty lists instead of an error. ToString writes the value
 * back as compact JSON text. System.Text.Json does the reading and the writing.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class GCJSONObjects
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public ArrayList list = new ArrayList();
	public ArrayList keys = new ArrayList();
	public string str;
	public double n;
	public bool b;

	public GCJSONObjects(string text)
	{
		try
		{
			using(JsonDocument document = JsonDocument.Parse(text ?? ""))
				Read(document.RootElement);
		}
		catch(JsonException) { }
	}

	private GCJSONObjects(JsonElement element)
	{
		Read(element);
	}

	private void Read(JsonElement element)
	{
		switch(element.ValueKind)
		{
		case JsonValueKind.Object:
			type = Type.OBJECT;
			foreach(JsonProperty property in element.EnumerateObject())
			{
				keys.Add(property.Name);
				list.Add(new GCJSONObjects(property.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			foreach(JsonElement item in element.EnumerateArray())
				list.Add(new GCJSONObjects(item));
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			n = element.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = element.GetBoolean();
			break;
		}
	}

	private void Write(Utf8JsonWriter writer)
	{
		switch(type)
		{
		case Type.OBJECT:
			writer.WriteStartObject();
			for(int i = 0; i < list.Count; i++)
			{
				writer.WritePropertyName((string)keys[i]);
				((GCJSONObjects)list[i]).Write(writer);
			}
			writer.WriteEndObject();
			break;
		case Type.ARRAY:
			writer.WriteStartArray();
			foreach(GCJSONObjects item in list)
				item.Write(writer);
			writer.WriteEndArray();
			break;
		case Type.STRING: writer.WriteStringValue(str); break;
		case Type.NUMBER: writer.WriteNumberValue(n); break;
		case Type.BOOL: writer.WriteBooleanValue(b); break;
		default: writer.WriteNullValue(); break;
		}
	}

	public override string ToString()
	{
		MemoryStream stream = new MemoryStream();
		using(Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			Write(writer);
		return Encoding.UTF8.GetString(stream.ToArray());
	}
}
