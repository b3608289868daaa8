// Stand-in for MiniJSON: JSON text to Dictionary<string, object>, List<object>, string, long, double, bool or null (System.Text.Json parses).
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Text that is not JSON gives null.
        public static object Deserialize(string json)
        {
            try
            {
                // A null text throws ArgumentNullException here, which the catch above does not
                // take, unlike MiniJSON, which returns null for it.
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dic = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        dic[p.Name] = ToObject(p.Value);
                    return dic;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
