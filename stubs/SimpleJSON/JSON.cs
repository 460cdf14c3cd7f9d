// Stand-in for SimpleJSON: a JSON node tree; parsing is handed to Newtonsoft.Json.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                return new JSONNode(JToken.ReadFrom(reader));
        }
    }

    // A missing key or index gives a node with no token: Value "", Count 0, (string) null.
    public class JSONNode
    {
        readonly JToken m_token;
        internal JSONNode(JToken token) { m_token = token; }

        public JSONNode this[string aKey] => new JSONNode((m_token as JObject)?[aKey]);
        public JSONNode this[int aIndex] => new JSONNode(m_token is JArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
        public int Count => m_token is JContainer c ? c.Count : 0;
        public string Value => m_token is JValue v ? (v.Type == JTokenType.String ? (string)v.Value : v.ToString(Formatting.None)) : "";
        public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
        public static implicit operator string(JSONNode d) => d?.m_token == null ? null : d.Value;
    }
}
