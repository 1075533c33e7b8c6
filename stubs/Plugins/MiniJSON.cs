// Stand-in for the MiniJSON script: JSON text to Hashtable / ArrayList / string / double / bool / null
// and back; System.Text.Json does the parsing and escaping.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
    // null when the text is not JSON
    public static object JsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Decode(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Decode(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string JsonEncode(object json)
    {
        MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Encode(w, json);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    static void Encode(Utf8JsonWriter w, object value)
    {
        switch (value)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case IDictionary dict:
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Encode(w, entry.Value);
                }
                w.WriteEndObject();
                break;
            case IList list:
                w.WriteStartArray();
                foreach (object item in list) Encode(w, item);
                w.WriteEndArray();
                break;
            case float f: w.WriteNumberValue(f); break;
            case double d: w.WriteNumberValue(d); break;
            case decimal m: w.WriteNumberValue(m); break;
            case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(value)); break;
            case ulong u: w.WriteNumberValue(u); break;
            // Any other value is written as the JSON string of its ToString text in this stub,
            // whereas MiniJSON fails on such a value and JsonEncode returns null.
            default: w.WriteStringValue(value.ToString()); break;
        }
    }
}
