/*
 * Tests the round timer and the landing-area timer over room properties held in a dictionary, both
 * as the master and as another player, and also the game mode checks. Time is driven with
 * CustomUpdate. The tests read the room values the controllers write and the values their views
 * received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Builders;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Controller;
using GameCore.Game.GameRound.Enums;
using General.AudioController.Interfaces;
using MVC;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class GameRoundTests
    {
        private static IAudioController Audio()
        {
            IAudioController audio = Fake.Of<IAudioController>(out Fake fake);
            // Every call makes a new AudioSource on a GameObject of its own.
            fake.Returns[nameof(IAudioController.GetAudioSource)] = args => new GameObject("Sound").AddComponent<AudioSource>();
            return audio;
        }

        /// <summary>
        /// Time left starts at the full duration, and the room closes when 3 seconds are left.
        /// </summary>
        private static Dictionary<string, object> RoomValues(float roundDuration) => new Dictionary<string, object>
        {
            ["roomRoundDuration"] = roundDuration,
            ["roomTimeToClose"] = 3f,
            ["roomRoundTimeLeft"] = roundDuration,
        };

        [Fact]
        public void TheMasterCountsTheRoundDownClosesTheRoomAndEndsTheRoundWhenTimeRunsOut()
        {
            Engine.Reset();
            var values = RoomValues(10f);
            var round = new GameRoundController(Room.Properties(true, values), Audio());
            var view = new RecordingView<EGameRoundLogicUnit>();
            round.Bind(view);
            round.Initialize();
            round.SetGameMode(EGameMode.Survival);
            int completed = 0;
            round.AddOnComplete(() => completed++);

            // After six of the ten seconds, 4 are left and the room is still open.
            for (int i = 0; i < 6; i++) round.CustomUpdate(1f);
            Assert.True(round.RoundInProgress);
            Assert.False(values.ContainsKey("roomIsClosed"));
            Assert.Equal(4f, (float)values["roomRoundTimeLeft"]);

            // The seventh second leaves 3, equal to roomTimeToClose, so the master marks the room
            // closed.
            round.CustomUpdate(1f);
            Assert.Equal(true, values["roomIsClosed"]);

            // At 0 the round stops, but the completion callback has not run yet.
            for (int i = 0; i < 3; i++) round.CustomUpdate(1f);
            Assert.False(round.RoundInProgress);
            Assert.Equal(0, completed);

            // Two more updates run the completion once. TimePassed stays at the 10-second duration
            // although 12 seconds were updated.
            round.CustomUpdate(1f);
            round.CustomUpdate(1f);
            Assert.Equal(1, completed);
            Assert.Equal(10f, round.TimePassed);
            // Eleven int values for twelve updates: 9 down to 0, then 0 once more. Boxed floats
            // would not equal these ints.
            Assert.Equal(new object[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 0 }, view.ValuesOf(EGameRoundLogicUnit.SetTimeLeft));
            Assert.Equal(EGameMode.Survival, round.GetCurrentGameMode());
        }

        [Fact]
        public void AnotherPlayerFollowsTheMastersTimeAndEndsWhenItReachesZero()
        {
            Engine.Reset();
            var values = RoomValues(300f);
            var subscribers = new Dictionary<string, Action>();
            // Not the master. The test later calls the callback stored under roomRoundTimeLeft to
            // report that the property changed.
            var round = new GameRoundController(Room.Properties(false, values, subscribers), Audio());
            round.Bind(new RecordingView<EGameRoundLogicUnit>());
            round.Initialize();
            bool completed = false;
            round.AddOnComplete(() => completed = true);

            // Time also runs down locally: 300 − 5 = 295.
            round.CustomUpdate(5f);
            Assert.Equal(295f, round.TimeLeft);
            values["roomRoundTimeLeft"] = 0f;
            // A room time of 0 set by the master ends the round at once, with no further update.
            subscribers["roomRoundTimeLeft"].Invoke();

            Assert.True(completed);
            Assert.False(round.RoundInProgress);
        }

        [Fact]
        public void TheGameModeMustBeSetBeforeItIsRead()
        {
            // This refusal needs no Reset, Bind or Initialize.
            var round = new GameRoundController(Room.Properties(true, RoomValues(1f)), Audio());

            Assert.Throws<Exception>(() => round.GetCurrentGameMode());
        }

        [Fact]
        public void TheLandingAreaTimerEndsOnceAndTheMasterClosesTheRoomBeforeIt()
        {
            Engine.Reset();
            var values = new Dictionary<string, object> { ["roomLandingAreaTimeLeft"] = 8f };
            var landing = new GameRoundLandingAreaController(Room.Properties(true, values, new Dictionary<string, Action>()));
            var view = new RecordingView<EGameRoundLandingAreaLogicUnit>();
            landing.Bind(view);
            int completed = 0;
            landing.AddOnComplete(() => completed++);
            landing.Initialize();

            // Twelve seconds run past the 8-second timer, yet the completion runs only once.
            for (int i = 0; i < 12; i++) landing.CustomUpdate(1f);

            Assert.Equal(1, completed);
            Assert.Equal(true, values["roomIsClosed"]);
            Assert.Equal(0, view.ValuesOf(EGameRoundLandingAreaLogicUnit.SetTimeLeft).Last());
        }

        [Fact]
        public void ARoomWithoutAKnownGameModeHasNoGameModeState()
        {
            // With an empty DI container, EGameMode.Nothing is refused with a plain Exception.
            var builder = new GameModeStateBuilder(new Zenject.DiContainer());

            Assert.Throws<Exception>(() => builder.BuildGameModeState(EGameMode.Nothing, Fake.Of<IPlayer>()));
        }
    }
}
