// Stand-in for the Facebook SDK's MiniJSON, on System.Text.Json: objects become Dictionary<string, object>,
// arrays List<object>, integers long, other numbers double, plus string, bool and null (as MiniJSON gives them).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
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

        public static string Serialize(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        // MiniJSON's escaping: control and non-ASCII characters as \uXXXX
        static void Quote(StringBuilder sb, string str)
        {
            sb.Append('"');
            foreach (char c in str)
            {
                int i = "\"\\\b\f\n\r\t".IndexOf(c);
                if (i >= 0) sb.Append('\\').Append("\"\\bfnrt"[i]);
                else if (c >= 32 && c <= 126) sb.Append(c);
                else sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            sb.Append('"');
        }

        static void Write(StringBuilder sb, object o)
        {
            if (o == null) sb.Append("null");
            else if (o is string || o is char) Quote(sb, o.ToString());
            else if (o is bool) sb.Append((bool)o ? "true" : "false");
            else if (o is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry d in (IDictionary)o)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Quote(sb, d.Key.ToString());
                    sb.Append(':');
                    Write(sb, d.Value);
                }
                sb.Append('}');
            }
            else if (o is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object i in (IEnumerable)o)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, i);
                }
                sb.Append(']');
            }
            else if (o is float || o is double || o is decimal) sb.Append(System.Convert.ToDouble(o).ToString("R", CultureInfo.InvariantCulture));
            else if (o is int || o is long || o is short || o is byte || o is sbyte || o is uint || o is ulong || o is ushort) sb.Append(o);
            else Quote(sb, o.ToString());
        }
    }
}
