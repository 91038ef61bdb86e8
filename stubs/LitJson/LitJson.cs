// Stand-in for LitJson (JSON for Unity): JsonMapper and JsonData over Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return new JsonData(JToken.Parse(json)); }
        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json, new PlainValues()); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
    }

    // Values read into an object field or element are plain as LitJson reads them: a whole number that fits an
    // int is an int (so a stored enum unboxes again), others long, double, bool or string.
    class PlainValues : JsonConverter
    {
        public override bool CanConvert(System.Type objectType) { return objectType == typeof(object); }
        public override bool CanWrite { get { return false; } }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new System.NotSupportedException(); }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.ReadFrom(reader);
            if (token.Type == JTokenType.Integer)
            {
                long number = token.Value<long>();
                return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
            }
            return token is JValue value ? value.Value : token;
        }
    }

    // A parsed JSON value: an object (string keys), an array (int indexes) or a plain value.
    public class JsonData
    {
        readonly JToken token;

        public JsonData(JToken token) { this.token = token; }

        public JsonData this[string key] { get { return Wrap(((JObject)token)[key]); } }
        public JsonData this[int index] { get { return Wrap(((JArray)token)[index]); } }
        public int Count { get { return token is JObject o ? o.Count : token is JArray a ? a.Count : 0; } }
        public ICollection<string> Keys { get { return token is JObject o ? o.Properties().Select(p => p.Name).ToList() : new List<string>(); } }

        public string ParseToString(string key) { return ParseToString(key, null); }
        public string ParseToString(string key, string defaultValue) { var v = Field(key); return v == null ? defaultValue : v.ToString(); }
        public int ParseToInt(string key, int defaultValue) { var v = Field(key); return v == null ? defaultValue : (int)v.token; }
        public float ParseToFloat(string key, float defaultValue) { var v = Field(key); return v == null ? defaultValue : (float)v.token; }
        public JsonData ParseToJson(string key, JsonData defaultValue) { return Field(key) ?? defaultValue; }

        JsonData Field(string key)
        {
            return token is JObject o && o.TryGetValue(key, out var v) && v.Type != JTokenType.Null ? new JsonData(v) : null;
        }

        static JsonData Wrap(JToken t) { return t == null ? null : new JsonData(t); }

        public override string ToString() { return token is JValue v && v.Type == JTokenType.String ? (string)v : token.ToString(Formatting.None); }
    }
}
