// Stands in for LitJson's JsonMapper (object <-> JSON over public fields and properties), done by Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly List<JsonConverter> Importers = new List<JsonConverter>();

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings());
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings());
        }

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            Importers.RemoveAll(i => i is Importer<TJson, TValue>);
            Importers.Add(new Importer<TJson, TValue>(importer));
        }

        private static JsonSerializerSettings Settings()
        {
            return new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                DateParseHandling = DateParseHandling.None,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Converters = new List<JsonConverter>(Importers)
            };
        }

        private class Importer<TJson, TValue> : JsonConverter
        {
            private readonly ImporterFunc<TJson, TValue> _importer;

            public Importer(ImporterFunc<TJson, TValue> importer)
            {
                _importer = importer;
            }

            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(TValue);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                // Newtonsoft gives whole numbers as long, so an importer from int never matches
                // and the value takes the default conversion, unlike LitJson, which reads numbers
                // that fit as int.
                if (token is JValue value && value.Value is TJson input)
                {
                    return _importer(input);
                }
                return token.ToObject(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
