/*
 * Loads bot names from a text asset, one name per line, and maps a bot id onto that list; LoadData
 * must run before any lookup. Example with 50 names: id 5000 gives 5000/10000*50 = 25, which
 * becomes index 24.
 */
using System;
using GameCore.Game.Characters.Bots.Interfaces;
using General.ResourceProviders.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations
{
    internal class BotNamesProvider : IBotNamesProvider
    {
        private readonly IResourceProvider _resourceProvider;
        private string[] _botNames;

        public BotNamesProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string path)
        {
            var stringsText = _resourceProvider.LoadAsset<TextAsset>(path);
            // Splitting on both CR and LF and removing empty entries gives one name per line for
            // either Windows or Unix line endings.
            _botNames = stringsText.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetRandomBotNameById(int id)
        {
            var nameIndex = (int)Math.Round(id / 10000f * _botNames.Length) - 1;
            return _botNames[nameIndex];
        }
    }
}
