/*
 * Checks the nickname validator with a translator built on the shipped resources: its length
 * limits, and an error text that follows the language saved in SharedData.
 */
using GameCore.Login.Controllers;
using GameCore.Shared;
using General.ResourceProviders;
using PluginWrappers.Localization.Controllers;
using UnityEngine;
using Xunit;

namespace Game.Tests.Core
{
    public class NicknameValidatorTests
    {
        /// <summary>
        /// The translator is initialized before the validator receives it, and it reads its
        /// language from the SharedData given here.
        /// </summary>
        private static NicknameValidator CreateValidator(SharedData sharedData)
        {
            var translator = new Translator(new UnityResourceProvider(), sharedData);
            translator.Initialize();
            return new NicknameValidator(translator);
        }

        [Fact]
        public void AcceptsFourToTwelveCharactersOnly()
        {
            Engine.Reset();
            var validator = CreateValidator(SharedData.GetDefault());

            // Four and twelve characters pass and thirteen fail, and a valid name leaves the error
            // empty rather than null.
            Assert.True(validator.Validate("Hun4", out var error));
            Assert.Equal(string.Empty, error);
            Assert.True(validator.Validate("Hunter42ABCD", out _));
            Assert.False(validator.Validate("Hunter42ABCDE", out _));
        }

        [Fact]
        public void RefusesOtherCharactersInTheSavedLanguage()
        {
            Engine.Reset();
            var sharedData = SharedData.GetDefault();
            sharedData.SystemLanguage = nameof(SystemLanguage.Russian);

            Assert.False(CreateValidator(sharedData).Validate("Hunter_42", out var error));
            // The expected message is the translated text for the saved language, not an English
            // one.
            Assert.Equal("Никнейм может содержать только латинские буквы и цифры", error);
        }
    }
}
