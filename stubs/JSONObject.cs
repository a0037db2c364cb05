// A replacement for the JSONObject library: the members Query calls, parsed by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY }

    public Type type;
    public List<string> keys = new List<string>();
    public List<JSONObject> list = new List<JSONObject>();
    public string str;
    public double n;

    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                Read(document.RootElement);
        }
        catch (JsonException)
        {
        }
    }

    JSONObject(JsonElement element)
    {
        Read(element);
    }

    void Read(JsonElement element)
    {
        // Booleans and nulls match no case and keep the default NULL type, while the JSONObject
        // library gives booleans a BOOL type.
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = element.GetDouble();
                break;
        }
    }

    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }
}
