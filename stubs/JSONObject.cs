// Stand-in for the outside JSONObject class: only the members the game calls, parsing with System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	static readonly JsonSerializerOptions escapeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public Type type;
	public ArrayList list = new ArrayList();
	public ArrayList keys = new ArrayList();
	public string str;
	public float n;
	public bool b;

	public JSONObject()
	{
		type = Type.OBJECT;
	}

	public JSONObject(Type t)
	{
		type = t;
	}

	// Empty, null or unparsable text gives a NULL value with an empty list; never throws.
	public JSONObject(string json)
	{
		if (string.IsNullOrEmpty(json))
			return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				Load(doc.RootElement);
		}
		catch (Exception)
		{
			type = Type.NULL;
			list.Clear();
			keys.Clear();
			str = null;
			n = 0;
			b = false;
		}
	}

	void Load(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JSONObject child = new JSONObject(Type.NULL);
					child.Load(p.Value);
					keys.Add(p.Name);
					list.Add(child);
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
				{
					JSONObject child = new JSONObject(Type.NULL);
					child.Load(item);
					list.Add(child);
				}
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; n = (float)e.GetDouble(); break;
			case JsonValueKind.True: type = Type.BOOL; b = true; break;
			case JsonValueKind.False: type = Type.BOOL; b = false; break;
			default: type = Type.NULL; break;
		}
	}

	public void AddField(string name, string value) { AddField(name, new JSONObject(Type.STRING) { str = value ?? "" }); }
	public void AddField(string name, int value) { AddField(name, new JSONObject(Type.NUMBER) { n = value }); }
	public void AddField(string name, float value) { AddField(name, new JSONObject(Type.NUMBER) { n = value }); }
	public void AddField(string name, bool value) { AddField(name, new JSONObject(Type.BOOL) { b = value }); }

	public void AddField(string name, JSONObject value)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(value ?? new JSONObject(Type.NULL));
	}

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return type == Type.OBJECT && i >= 0 ? (JSONObject)list[i] : null;
	}

	public bool HasField(string name)
	{
		return GetField(name) != null;
	}

	public void Add(JSONObject value)
	{
		type = Type.ARRAY;
		list.Add(value ?? new JSONObject(Type.NULL));
	}

	public string print()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: sb.Append(JsonSerializer.Serialize(str ?? "", escapeOptions)); break;
			// NaN and infinities have no JSON form; they print as null so the text stays parsable.
			case Type.NUMBER: sb.Append(float.IsFinite(n) ? n.ToString("R", CultureInfo.InvariantCulture) : "null"); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					sb.Append(JsonSerializer.Serialize((string)keys[i], escapeOptions)).Append(':');
					((JSONObject)list[i]).Print(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					((JSONObject)list[i]).Print(sb);
				}
				sb.Append(']');
				break;
			default: sb.Append("null"); break;
		}
	}
}
