/*
 * Loads configs through ConfigsProvider from the shipped JSON and from a fixed text. It checks
 * that every EConfigProperty can be read from the shipped file, that a missing file throws an
 * Exception whose message contains "not found", and that missing keys throw ArgumentException
 * while a present key is read.
 */
using System;
using General.ConfigsProvider.ConfigsProvider;
using General.ConfigsProvider.Enums;
using General.ResourceProviders;
using General.ResourceProviders.Interfaces;
using UnityEngine;
using Xunit;

namespace Game.Tests.Core
{
    public class ConfigsProviderTests
    {
        /// <summary>
        /// Every LoadAsset call gets a TextAsset of the same text whatever the path; that asset
        /// comes out as null for any T other than TextAsset. LoadAssets returns no assets.
        /// </summary>
        private class TextResourceProvider : IResourceProvider
        {
            private readonly string _text;

            public TextResourceProvider(string text)
            {
                _text = text;
            }

            public T LoadAsset<T>(string assetPath) where T : UnityEngine.Object => new TextAsset(_text) as T;

            public T[] LoadAssets<T>(string assetsPath) where T : UnityEngine.Object => new T[0];
        }

        [Fact]
        public void ShippedConfigHasEveryProperty()
        {
            Engine.Reset();
            var configsProvider = new ConfigsProvider(new UnityResourceProvider());
            configsProvider.LoadData("Jsons/Configs");

            // Each value is read as a float, so any property absent from the shipped file fails
            // the test, since a missing key throws as the last test shows.
            foreach (EConfigProperty property in Enum.GetValues(typeof(EConfigProperty)))
            {
                configsProvider.GetFloatValue(property);
            }
            Assert.Equal(20, configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival));
            Assert.False(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));
        }

        [Fact]
        public void MissingFileIsReported()
        {
            Engine.Reset();
            var configsProvider = new ConfigsProvider(new UnityResourceProvider());

            var error = Assert.Throws<Exception>(() => configsProvider.LoadData("Jsons/NoSuchConfigs"));
            Assert.Contains("not found", error.Message);
        }

        [Fact]
        public void MissingKeyIsReported()
        {
            // Only IsDebugBuild is present, with value 1, which reads as true.
            var configsProvider = new ConfigsProvider(new TextResourceProvider("{ \"IsDebugBuild\": { \"Value\": 1 } }"));
            configsProvider.LoadData("Jsons/Configs");

            Assert.True(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));
            // Both the integer and the float getter throw ArgumentException for keys that are
            // absent.
            Assert.Throws<ArgumentException>(() => configsProvider.GetIntegerValue(EConfigProperty.BotsCountInSurvival));
            Assert.Throws<ArgumentException>(() => configsProvider.GetFloatValue(EConfigProperty.RoomTimeToClose));
        }
    }
}
