/*
 * Builds Fake characters whose statistics, model and identity answer fixed values, and loads the
 * shipped configs for tests that read reward rates.
 */
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using General.ConfigsProvider.ConfigsProvider;
using General.ResourceProviders;
using UnityEngine;

namespace Game.Tests.Game
{
    // Stand-in characters with the statistics and model values the round rules read, and the shipped configs.
    internal static class Characters
    {
        public static ICharacter Character(int kills, int deaths = 0, bool isLocal = false, bool isLive = true,
            Vector3 position = default, int id = 0)
        {
            return Character<ICharacter>(kills, deaths, isLocal, isLive, position, id);
        }

        public static T Character<T>(int kills, int deaths = 0, bool isLocal = false, bool isLive = true,
            Vector3 position = default, int id = 0) where T : class, ICharacter
        {
            // StatisticContainer and Model are nested Fakes cached per member name, so the answers
            // set on them here are what later reads of those properties see.
            T character = Fake.Of<T>(out Fake fake);
            Fake.Of(character.StatisticContainer).Return(nameof(IStatisticContainer.Kills), kills)
                .Return(nameof(IStatisticContainer.Deaths), deaths);
            Fake.Of(character.Model).Return(nameof(ICharacterModel.IsLive), isLive)
                .Return(nameof(ICharacterModel.Position), position);
            // The nickname is "Player" followed by the id, for example "Player7" for id 7.
            fake.Return(nameof(ICharacter.IsLocal), isLocal).Return(nameof(ICharacter.Id), id)
                .Return(nameof(ICharacter.Nickname), "Player" + id);
            return character;
        }

        public static ConfigsProvider Configs()
        {
            // The engine is reset before the data is loaded, so tests call this before setting up
            // anything else.
            Engine.Reset();
            var configsProvider = new ConfigsProvider(new UnityResourceProvider());
            configsProvider.LoadData("Jsons/Configs");
            return configsProvider;
        }
    }
}
