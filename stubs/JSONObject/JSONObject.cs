// Stand-in for the JSONObject library: a parsed JSON reply read key by key and index by index (System.Text.Json parses).
using System.Text.Json;

public class JSONObject
{
    private readonly JsonElement _element;

    // Text that is not JSON gives a blank object: every key and index is missing from it.
    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                _element = doc.RootElement.Clone();
        }
        catch (JsonException)
        {
        }
    }

    private JSONObject(JsonElement element)
    {
        _element = element;
    }

    // The value under that key of an object; null when there is none.
    public JSONObject this[string key]
    {
        get
        {
            JsonElement value;
            if (_element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out value))
                return new JSONObject(value);
            return null;
        }
    }

    // The item at that index of a list; null when there is none.
    public JSONObject this[int index]
    {
        get
        {
            if (_element.ValueKind == JsonValueKind.Array && index >= 0 && index < _element.GetArrayLength())
                return new JSONObject(_element[index]);
            return null;
        }
    }

    // A string reads as its text; any other value as its JSON.
    public override string ToString()
    {
        if (_element.ValueKind == JsonValueKind.Undefined)
            return string.Empty;
        return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText();
    }
}
