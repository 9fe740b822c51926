using System;
using System.Collections.Generic;
using GameCore.Shared;
using General.ResourceProviders.Interfaces;
using LitJson;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace PluginWrappers.Localization.Controllers
{
    public class Translator : ITranslator
    {
        private const string LanguagesJsonPath = "Jsons/Languages";
        private const SystemLanguage DefaultLanguage = SystemLanguage.English;

        private readonly IResourceProvider _resourceProvider;
        private readonly SharedData _sharedData;

        private Dictionary<string, Dictionary<string, string>> _languages;
        private Dictionary<string, string> _texts;

        public event Action OnLanguageChange;

        public Translator(IResourceProvider resourceProvider, SharedData sharedData)
        {
            _resourceProvider = resourceProvider;
            _sharedData = sharedData;
        }

        public SystemLanguage CurrentLanguage { get; private set; }

        /// <summary>
        /// Throws if the JSON is missing. The JSON maps a language name to a table of key-to-text
        /// pairs.
        /// </summary>
        public void Initialize()
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(LanguagesJsonPath);

            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {LanguagesJsonPath} - not found in resources.");
            }

            _languages = JsonMapper.ToObject<Dictionary<string, Dictionary<string, string>>>(jsonAsset.text);

            // The saved language is used only if it parses and the JSON has it. Otherwise English
            // is used, which the JSON must contain.
            Select(Enum.TryParse(_sharedData.SystemLanguage, out SystemLanguage savedLanguage) && _languages.ContainsKey(savedLanguage.ToString())
                ? savedLanguage
                : DefaultLanguage);
        }

        /// <summary>
        /// Select runs first, so an unknown language throws before anything is saved or announced.
        /// </summary>
        public void SetLanguage(SystemLanguage language)
        {
            Select(language);
            _sharedData.SystemLanguage = language.ToString();
            _sharedData.Save();
            OnLanguageChange?.Invoke();
        }

        public string Get(string key)
        {
            // Initialize must run first. A missing key returns itself, e.g. Get("menu_play") gives
            // "menu_play".
            return _texts.TryGetValue(key, out var text) ? text : key;
        }

        public void Dispose()
        {
            OnLanguageChange = null;
        }

        private void Select(SystemLanguage language)
        {
            CurrentLanguage = language;
            // Throws KeyNotFoundException when the JSON has no entry for this language name.
            _texts = _languages[language.ToString()];
        }
    }
}
