// Stands in for MiniJson's Json (JSON text <-> Dictionary<string, object> / List<object> / long / double / string / bool),
// done by Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJson
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            // Other objects are written here with their public members, where MiniJson writes them
            // as the string from ToString.
            return JsonConvert.SerializeObject(obj);
        }

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray array:
                    return array.Select(ToPlain).ToList();
                case JValue value:
                    return value.Value;
                default:
                    return null;
            }
        }
    }
}
