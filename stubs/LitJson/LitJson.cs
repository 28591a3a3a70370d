// Stand-in for LitJson (JsonMapper.ToObject, JsonData), on System.Text.Json.
// ToString behaves as LitJson's: a string gives itself, a number or bool its .NET text ("True"), an object/array "JsonData object"/"JsonData array".
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        object m_Value;                          // string, long, double, bool, null
        Dictionary<string, JsonData> m_Object;
        List<JsonData> m_Array;

        public bool IsArray { get { return m_Array != null; } }
        public bool IsObject { get { return m_Object != null; } }
        /// <summary>
        /// Scalars give 0 here; LitJson throws InvalidOperationException for a JsonData that is not
        /// a collection.
        /// </summary>
        public int Count { get { return IsArray ? m_Array.Count : IsObject ? m_Object.Count : 0; } }

        public JsonData this[string key] { get { return m_Object[key]; } }
        public JsonData this[int index] { get { return m_Array[index]; } }

        internal JsonData(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    m_Object = new Dictionary<string, JsonData>();
                    foreach (JsonProperty p in e.EnumerateObject()) m_Object[p.Name] = new JsonData(p.Value);
                    break;
                case JsonValueKind.Array:
                    m_Array = new List<JsonData>();
                    foreach (JsonElement i in e.EnumerateArray()) m_Array.Add(new JsonData(i));
                    break;
                case JsonValueKind.String: m_Value = e.GetString(); break;
                case JsonValueKind.Number:
                    long l;
                    m_Value = e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                    break;
                case JsonValueKind.True: m_Value = true; break;
                case JsonValueKind.False: m_Value = false; break;
            }
        }

        public override string ToString()
        {
            if (IsObject) return "JsonData object";
            if (IsArray) return "JsonData array";
            // Doubles print in the invariant culture; LitJson uses the current culture, so a
            // comma-decimal locale gives 1,5 there and 1.5 here.
            if (m_Value is double) return ((double)m_Value).ToString(CultureInfo.InvariantCulture);
            return m_Value == null ? "Uninitialized JsonData" : m_Value.ToString();
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return new JsonData(doc.RootElement);
        }
    }
}
