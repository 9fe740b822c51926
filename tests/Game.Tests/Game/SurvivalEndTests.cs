/*
 * Checks how a Survival round ends. The constructor wires a Zenject container with a real
 * AliveCounterBehavior and a Fake.Of instance for every other service, adds a local player and
 * three bots, and initialises SurvivalResultsOperations over that container. Tests then raise
 * OnDie on bots or call the round's completion callback, and count how often the window machine
 * advances to the results. xUnit builds a new instance per test, so each test gets its own
 * container and characters.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.AliveCounterBehavior.Implementations;
using GameCore.Game.AliveCounterBehavior.Interfaces;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.BattleResults.SurvivalResultsOperations.Implementations;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.KillCamera.Interface;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using GameCore.Shared;
using General.ConfigsProvider.Interfaces;
using General.MessageBox.Interfaces;
using General.ScreenFade.Interfaces;
using General.WindowFSM.Interfaces;
using Network.Interfaces;
using Xunit;
using Zenject;

namespace Game.Tests.Game
{
    public class SurvivalEndTests
    {
        private readonly DiContainer _container = new DiContainer();
        /// <summary>
        /// This live list is handed to the storage, so characters added after the Return are still
        /// seen by GetCharacters.
        /// </summary>
        private readonly List<ICharacter> _characters = new List<ICharacter>();
        private readonly Fake _storage;
        private readonly Fake _windows;
        private readonly Fake _round;
        private readonly IPlayer _player;

        public SurvivalEndTests()
        {
            Bind<IConfigsProvider>(Characters.Configs());
            Bind(SharedData.GetDefault());
            Bind(Fake.Of<ICharactersStorage>(out _storage));
            _storage.Return(nameof(ICharactersStorage.GetCharacters), _characters);
            Bind(Fake.Of<IWindowFSM<EGameWindowType>>(out _windows));
            Bind(Fake.Of<IGameRoundController>(out _round));
            Bind(Fake.Of<IScreenFadeController>(out Fake fade));
            // The fade runs its callback at once and returns null, so work that waits on the fade
            // happens inside the same call.
            fade.Returns[nameof(IScreenFadeController.BeginFastFade)] = args => { ((Action)args[0]).Invoke(); return null; };
            Bind(Fake.Of<IHudController>());
            Bind(Fake.Of<INetworkDiconnectObserver>());
            Bind(Fake.Of<IBattleResultsController>());
            Bind(Fake.Of<IBattleResultsPerson>());
            Bind(Fake.Of<IGameSceneLogic>());
            Bind(Fake.Of<INetworkProperties>());
            Bind(Fake.Of<INetworkEventSystem>());
            Bind(Fake.Of<IDangerCalculator>());
            Bind(Fake.Of<INetworkConnector>());
            Bind(Fake.Of<IKillCameraController>());
            Bind(Fake.Of<IMessageBox>());
            Bind(Fake.Of<IInputController>());
            Bind(Fake.Of<IGameRoundLandingAreaController>());
            Bind(Fake.Of<IRankCalculator>());
            Bind(Fake.Of<IRewardCalculator>());
            // The alive counter is the one real service; bound as single, every Resolve returns
            // the same instance.
            _container.Bind<IAliveCounterBehavior>().To<AliveCounterBehavior>().AsSingle();

            // The player is in the list before Initialize, while each bot is added afterwards and
            // announced through OnAddCharacter.
            _player = Characters.Character<IPlayer>(0, isLocal: true, id: 1);
            _characters.Add(_player);
            _container.Resolve<IAliveCounterBehavior>().Initialize();
            for (int i = 2; i <= 4; i++)
            {
                ICharacter bot = Characters.Character(0, id: i);
                _characters.Add(bot);
                _storage.Raise(nameof(ICharactersStorage.OnAddCharacter), bot);
            }
            // One CustomUpdate of 2.5 runs before the results operations attach, and the first
            // test expects the count to read 4 after it.
            _container.Resolve<IAliveCounterBehavior>().CustomUpdate(2.5f);
            new SurvivalResultsOperations(_container).Initialize(_player);
        }

        private void Bind<T>(T instance) => _container.Bind<T>().FromInstance(instance);

        /// <summary>
        /// Counts Advance calls to BattleResultsWindow, that is, how many times the results were
        /// opened.
        /// </summary>
        private int ResultsShown => _windows.CallsTo(nameof(IWindowFSM<EGameWindowType>.Advance))
            .FindAll(a => (EGameWindowType)a[0] == EGameWindowType.BattleResultsWindow).Count;

        [Fact]
        public void TheRoundEndsWhenOnlyOneIsLeftAlive()
        {
            Assert.Equal(4, _container.Resolve<IAliveCounterBehavior>().CurrentAlive);

            // Indices 1 to 3 are the bots and the player at index 0 stays alive; two deaths leave
            // two alive and no results, and the third leaves one.
            Fake.Of(_characters[1]).Raise(nameof(ICharacter.OnDie));
            Fake.Of(_characters[2]).Raise(nameof(ICharacter.OnDie));
            Assert.Equal(0, ResultsShown);
            Fake.Of(_characters[3]).Raise(nameof(ICharacter.OnDie));

            Assert.Equal(1, _container.Resolve<IAliveCounterBehavior>().CurrentAlive);
            // At one alive the results open once, the danger is shown once, the connector
            // disconnects once and the person results are shown once.
            Assert.Equal(1, ResultsShown);
            Assert.Single(Fake.Of(_container.Resolve<IBattleResultsController>()).CallsTo(nameof(IBattleResultsController.ShowDanger)));
            Assert.Single(Fake.Of(_container.Resolve<INetworkConnector>()).CallsTo(nameof(INetworkConnector.Disconnect)));
            Assert.Single(Fake.Of(_container.Resolve<IBattleResultsPerson>()).CallsTo(nameof(IBattleResultsPerson.Show)));
        }

        [Fact]
        public void TheRoundEndsWhenItsTimeRunsOutAndOnlyOnce()
        {
            // The completion callback is the first argument of the first AddOnComplete call made
            // by SurvivalResultsOperations.
            var onRoundComplete = (Action)_round.CallsTo(nameof(IGameRoundController.AddOnComplete))[0][0];

            onRoundComplete();
            Fake.Of(_characters[1]).Raise(nameof(ICharacter.OnDie));
            Fake.Of(_characters[2]).Raise(nameof(ICharacter.OnDie));
            Fake.Of(_characters[3]).Raise(nameof(ICharacter.OnDie));

            // Time running out has already ended the round, so the later drop to one alive must
            // not open the results a second time.
            Assert.Equal(1, ResultsShown);
        }
    }
}
