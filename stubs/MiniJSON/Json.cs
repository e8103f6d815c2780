// Replacement for the MiniJSON library: Serialize and Deserialize handed on to Newtonsoft.Json,
// giving Dictionary<string, object>, List<object>, long, double, bool and string as MiniJSON does.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { return Plain(JToken.Parse(json)); }
            catch (JsonReaderException) { return null; }
        }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return t.Select(Plain).ToList();
                case JTokenType.Integer: return t.Value<long>();
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.Null: return null;
                // Newtonsoft reads date-like strings as dates, so this text can differ from the
                // input; MiniJSON keeps such strings as written.
                case JTokenType.Date: return t.ToString(Formatting.None).Trim('"');
                default: return t.ToString();
            }
        }

        public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }
    }
}
