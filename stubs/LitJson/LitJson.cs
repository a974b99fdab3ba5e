// Replacement for LitJSON (not served by the package registry): JsonData and JsonMapper over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
    public class JsonData
    {
        private readonly JToken token;

        public JsonData() { token = JValue.CreateNull(); }

        internal JsonData(JToken token) { this.token = token; }

        internal static JsonData Wrap(JToken t)
        {
            return t == null || t.Type == JTokenType.Null ? null : new JsonData(t);
        }

        public int Count
        {
            get
            {
                if (token is JArray a) return a.Count;
                if (token is JObject o) return o.Count;
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        public ICollection<string> Keys
        {
            get
            {
                if (token is JObject o) return o.Properties().Select(p => p.Name).ToList();
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (token is JArray a) return Wrap(a[index]);
                if (token is JObject o) return Wrap(o.Properties().ElementAt(index).Value);
                throw new InvalidOperationException("Instance of JsonData is not a collection");
            }
        }

        // Missing members read as null (not KeyNotFoundException) so ValueStr can cover optional keys.
        public JsonData this[string name]
        {
            get
            {
                if (token is JObject o) return Wrap(o[name]);
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
        }

        public string ValueStr(JsonData v)
        {
            return v == null ? "" : v.ToString();
        }

        public override string ToString()
        {
            switch (token.Type)
            {
                case JTokenType.Null: return "";
                case JTokenType.String: return (string)token;
                case JTokenType.Boolean: return ((bool)token).ToString();
                case JTokenType.Float: return ((double)token).ToString();
                case JTokenType.Integer: return ((JValue)token).Value.ToString();
                // Arrays and objects give their compact JSON text here, whereas LitJSON's ToString
                // gives only "JsonData array" or "JsonData object".
                default: return token.ToString(Formatting.None);
            }
        }
    }

    public static class JsonMapper
    {
        private class LitJsonOrderResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                IList<JsonProperty> props = base.CreateProperties(type, memberSerialization);
                Dictionary<string, int> order = type.GetProperties().Select(p => p.Name)
                    .Concat(type.GetFields().Select(f => f.Name)).Distinct()
                    .Select((n, i) => (n, i)).ToDictionary(x => x.n, x => x.i);
                return props.OrderBy(p => order.TryGetValue(p.UnderlyingName, out int i) ? i : int.MaxValue).ToList();
            }
        }

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new LitJsonOrderResolver(),
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii,
            Formatting = Formatting.None,
        });

        public static string ToJson(object obj)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            serializer.Serialize(sw, obj);
            return sw.ToString();
        }

        public static JsonData ToObject(string json)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JsonData.Wrap(JToken.ReadFrom(reader));
        }
    }
}
