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
        private static NicknameValidator CreateValidator(SharedData sharedData)
        {
            var translator = new Translator(new UnityResourceProvider(), sharedData);
            translator.Initialize();
            return new NicknameValidator(translator);
        }

        [Theory]
        [InlineData("Hunter42")]
        [InlineData("abcd")]
        [InlineData("ABCDEFGHIJKL")]
        public void AcceptsFourToTwelveLatinLettersAndDigits(string nickname)
        {
            Engine.Reset();

            Assert.True(CreateValidator(SharedData.GetDefault()).Validate(nickname, out var error));
            Assert.Equal(string.Empty, error);
        }

        [Theory]
        [InlineData("abc")]
        [InlineData("ABCDEFGHIJKLM")]
        [InlineData("")]
        public void RefusesWrongLength(string nickname)
        {
            Engine.Reset();

            Assert.False(CreateValidator(SharedData.GetDefault()).Validate(nickname, out var error));
            Assert.Equal("The nickname must be 4 to 12 characters long", error);
        }

        [Theory]
        [InlineData("Hunter_42")]
        [InlineData("Охотник")]
        [InlineData("Big Hunter")]
        public void RefusesOtherCharactersInTheSavedLanguage(string nickname)
        {
            Engine.Reset();
            var sharedData = SharedData.GetDefault();
            sharedData.SystemLanguage = nameof(SystemLanguage.Russian);

            Assert.False(CreateValidator(sharedData).Validate(nickname, out var error));
            Assert.Equal("Никнейм может содержать только латинские буквы и цифры", error);
        }
    }
}
