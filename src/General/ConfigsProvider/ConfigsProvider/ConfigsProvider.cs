/*
 * Loads a JSON resource whose top-level keys are EConfigProperty names, each mapped to an object
 * with a "Value" field, and stores every value as a float. The getters convert that float on read.
 * Until LoadData succeeds the dictionary is empty, so every getter throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;
using General.ResourceProviders.Interfaces;
using UnityEngine;

namespace General.ConfigsProvider.ConfigsProvider
{
    public class ConfigsProvider : IConfigsProvider
    {
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<EConfigProperty, float> _properties;

        public ConfigsProvider(
            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _properties = new Dictionary<EConfigProperty, float>();
        }

        public void LoadData(string jsonPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(jsonPath);

            if (jsonAsset == null)
            {
                throw new Exception($"Erorr. Json: {jsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            // Inner objects are read as loose dictionaries; only their "Value" entry is used.
            var loadedProperties = JsonMapper.ToObject<Dictionary<string, Dictionary<string, object>>>(jsonAsset.text);
            // Replaces the whole dictionary, so values from an earlier load are dropped.
            // Enum.Parse is case-sensitive and throws for names not in EConfigProperty, and an
            // entry without "Value" throws KeyNotFoundException. Example: {"Key": {"Value": 3}}
            // stores 3f.
            _properties = loadedProperties.ToDictionary(k => (EConfigProperty) Enum.Parse(typeof(EConfigProperty), k.Key), v => Convert.ToSingle(v.Value["Value"]));
        }

        public int GetIntegerValue(EConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                // Convert.ToInt32 rounds to the nearest integer with ties to even: 2.6 gives 3,
                // 2.5 gives 2.
                return Convert.ToInt32(_properties[configProperty]);
            }
            else
            {
                throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
            }
        }

        public float GetFloatValue(EConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                return _properties[configProperty];
            }
            else
            {
                throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
            }
        }

        public bool GetBooleanValue(EConfigProperty configProperty)
        {
            if (_properties.ContainsKey(configProperty))
            {
                // Any non-zero float gives true: 0 gives false, 0.5 gives true.
                return Convert.ToBoolean(_properties[configProperty]);
            }
            else
            {
                throw new ArgumentException($"Erorr. Not found value for \"{configProperty}\"");
            }
        }
    }
}
