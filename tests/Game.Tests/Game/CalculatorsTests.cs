/*
 * Checks the rank and reward calculators on Fake characters from the Characters helper and on the
 * shipped configs. Ranks come from the characters storage or the alive counter. Rewards combine
 * config rates with kills, round time and the number of live characters.
 */
using System.Linq;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.RankCalculator.Implementations;
using GameCore.Game.RewardCalculator.Implementations;
using General.ConfigsProvider.Enums;
using Xunit;
using static Game.Tests.Game.Characters;

namespace Game.Tests.Game
{
    public class CalculatorsTests
    {
        /// <summary>
        /// GetCharacters answers with the given array whatever its arguments, and an empty call
        /// gives an empty array.
        /// </summary>
        private static ICharactersStorage Storage(params ICharacter[] characters)
        {
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake fake);
            fake.Return(nameof(ICharactersStorage.GetCharacters), characters);
            return storage;
        }

        [Fact]
        public void DeathmatchRankIsThePlaceByKillsThenDeaths()
        {
            ICharacter local = Character(kills: 3, deaths: 1, isLocal: true);

            // Two characters with 5 and 4 kills lead the local one with 3, so it is third. With
            // equal kills of 3, the character with 0 deaths is ahead of the local one with 1, so
            // the local one is second.
            Assert.Equal(3, new RankCalculatorDeathmatch(Storage(Character(5), Character(4), local)).CalculateRank());
            Assert.Equal(2, new RankCalculatorDeathmatch(Storage(local, Character(3, deaths: 0))).CalculateRank());
        }

        [Fact]
        public void SurvivalRankIsTheCountOfTheAliveAndFirstWhenNoneIsLeft()
        {
            IAliveCounterBehavior aliveCounter = Fake.Of<IAliveCounterBehavior>(out Fake fake);
            var calculator = new RankCalculatorSurvival(aliveCounter);

            fake.Return(nameof(IAliveCounterBehavior.CurrentAlive), 7);
            Assert.Equal(7, calculator.CalculateRank());
            // Return replaces the earlier answer, so the same calculator now reads 0 live
            // characters and gives rank 1.
            fake.Return(nameof(IAliveCounterBehavior.CurrentAlive), 0);
            Assert.Equal(1, calculator.CalculateRank());
        }

        [Fact]
        public void AverageRankMovesTowardsTheLastRankAndZeroGamesIsAnError()
        {
            var calculator = new RankCalculatorDeathmatch(Storage());

            // Read as previous average, latest rank and game count, both results fit (average ×
            // (games − 1) + rank) / games: (4 × 1 + 2) / 2 = 3 and (0 × 0 + 5) / 1 = 5.
            Assert.Equal(3f, calculator.CalculateAverageRank(4f, 2, 2));
            Assert.Equal(5f, calculator.CalculateAverageRank(0f, 5, 1));
            Assert.Throws<System.Exception>(() => calculator.CalculateAverageRank(4f, 2, 0));
        }

        [Fact]
        public void DeathmatchRewardIsTheKillRateTimesKillsPlusTheBattleReward()
        {
            var configs = Configs();
            var calculator = new RewardCalculatorDeathmatch(configs);
            // Initialize gives the calculator the character whose kills, 4 here, the reward is
            // computed from.
            calculator.Initialize(Character(kills: 4, isLocal: true));

            Assert.Equal(configs.GetIntegerValue(EConfigProperty.DeathmatchKillRate) * 4
                + configs.GetIntegerValue(EConfigProperty.DeathmatchDefaultBattleReward), calculator.CalculateReward());
        }

        [Fact]
        public void SurvivalRewardCountsOwnKillsInTheRoundByTimeAndSharesThemAmongTheAlive()
        {
            var configs = Configs();
            ICharacterEvents characterEvents = Fake.Of<ICharacterEvents>(out Fake events);
            IGameRoundController round = Fake.Of<IGameRoundController>(out Fake roundFake);
            roundFake.Return(nameof(IGameRoundController.RoundInProgress), true).Return(nameof(IGameRoundController.TimePassed), 30f);
            ICharacter player = Character(0, isLocal: true);
            ICharacter other = Character(0);
            var calculator = new RewardCalculatorSurvival(round, characterEvents, configs,
                Storage(player, other, Character(0, isLive: false)));
            calculator.Initialize(player);

            // Raise does nothing without a subscriber, so these kills count only if Initialize
            // subscribed to OnKill. Only the first kill is by the player while the round runs: the
            // second is by the other character, and the third comes after RoundInProgress turns
            // false.
            events.Raise(nameof(ICharacterEvents.OnKill), player, other, Enumerable.Empty<ICharacter>(), EHitType.Normal, EWeaponType.Rifle);
            events.Raise(nameof(ICharacterEvents.OnKill), other, player, Enumerable.Empty<ICharacter>(), EHitType.Normal, EWeaponType.Rifle);
            roundFake.Return(nameof(IGameRoundController.RoundInProgress), false);
            events.Raise(nameof(ICharacterEvents.OnKill), player, other, Enumerable.Empty<ICharacter>(), EHitType.Normal, EWeaponType.Rifle);

            // One counted kill is worth the rate times the 30 seconds of TimePassed. It is halved
            // with integer division because two of the three stored characters are alive.
            int killReward = configs.GetIntegerValue(EConfigProperty.SurvivalKillRate) * 30;
            Assert.Equal(killReward / 2 + configs.GetIntegerValue(EConfigProperty.SurvivalDefaultBattleReward),
                calculator.CalculateReward());
        }
    }
}
