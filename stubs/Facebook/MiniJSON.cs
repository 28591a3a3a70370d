// Stand-in for the Facebook SDK's MiniJSON, on System.Text.Json: objects become Dictionary<string, object>,
// arrays List<object>, integers long, other numbers double, plus string, bool and null (as MiniJSON gives them).
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    /// <summary>
    /// Parses JSON text into nested dictionaries, lists, strings, numbers, booleans and nulls by
    /// walking a parsed document recursively, and returns null for null or unparsable text.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = ToObject(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) list.Add(ToObject(i));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
