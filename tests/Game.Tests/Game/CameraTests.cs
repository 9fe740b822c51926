/*
 * Tests the camera controller switcher and the kill camera. The switcher must refuse unknown and
 * duplicate cameras and leave late updates on only for the chosen one. The kill camera is run
 * through a death and a respawn, with every collaborator a Fake that answers what the controller
 * reads. Afterwards the test checks its view, the following camera, the screen fade and the
 * switcher's change events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.CameraControllerSwitcher.Controllers;
using GameCore.Game.CameraControllerSwitcher.Controllers.Builders;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Player.Interfaces.Factories;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.FollowingCamera.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.KillCamera.Controller;
using GameCore.Game.KillCamera.Enum;
using GameCore.Game.Landing.Airplane.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using General.ScreenFade.Interfaces;
using MVC;
using PluginWrappers.Localization.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class CameraTests
    {
        [Fact]
        public void TheSwitcherLeavesOnlyTheChosenCameraOnAndTellsWhoListens()
        {
            var switcher = new CameraControllerSwitcher(Fake.Of<IPlayerViewsFactory>());
            ICameraController first = Fake.Of<ICameraController>(out Fake firstFake);
            ICameraController third = Fake.Of<ICameraController>(out Fake thirdFake);
            var changes = new List<ECameraControllerType>();
            switcher.OnChangeCamera += changes.Add;

            // Choosing a type before any controller was added throws, and so does adding the same
            // type twice.
            Assert.Throws<Exception>(() => switcher.SetCameraController(ECameraControllerType.FirstPerson));
            switcher.Add(ECameraControllerType.FirstPerson, first);
            switcher.Add(ECameraControllerType.ThirdPerson, third);
            Assert.Throws<Exception>(() => switcher.Add(ECameraControllerType.ThirdPerson, third));
            switcher.SetCameraController(ECameraControllerType.ThirdPerson);

            Assert.Equal(ECameraControllerType.ThirdPerson, switcher.CurrentType);
            // Only the last SetLateUpdateState call of each controller is compared, so calls made
            // while adding do not matter. The other controller ends off and the chosen one on, and
            // the change event fired once, for ThirdPerson.
            Assert.Equal(new object[] { false }, firstFake.CallsTo(nameof(ICameraController.SetLateUpdateState)).Last());
            Assert.Equal(new object[] { true }, thirdFake.CallsTo(nameof(ICameraController.SetLateUpdateState)).Last());
            Assert.Equal(new[] { ECameraControllerType.ThirdPerson }, changes);
        }

        [Fact]
        public void OnDeathTheKillCameraFollowsTheKillerAndOnRespawnThePlayerLooksFirstPersonAgain()
        {
            Engine.Reset();
            new GameObject("Camera").AddComponent<Camera>();
            // Coroutines that the controller starts through IUnityAPI run on this host object, so
            // the ticks below drive its delayed steps.
            var host = new GameObject("Host").AddComponent<DeathAreaTests.CoroutineHost>();
            IPlayer player = Fake.Of<IPlayer>(out Fake playerFake);
            var playerView = new GameObject("Player");
            playerFake.Return(nameof(IPlayer.AvatarTransformPoints), playerView.AddComponent<AvatarTransformPoints>());
            ICharacter killer = Fake.Of<ICharacter>(out Fake killerFake);
            killerFake.Return(nameof(ICharacter.AvatarTransformPoints), new GameObject("Killer").AddComponent<AvatarTransformPoints>())
                .Return(nameof(ICharacter.Nickname), "Killer");

            IPlayerViewsFactory viewsFactory = Fake.Of<IPlayerViewsFactory>();
            var switcher = new CameraControllerSwitcher(viewsFactory);
            var switches = new List<ECameraControllerType>();
            switcher.OnChangeCamera += switches.Add;
            var switcherBuilder = new CameraControllerSwitcherBuilder(switcher, Fake.Of<IHudController>(), viewsFactory);
            switcherBuilder.BuildCameraControllerSwitcher(player, playerView);
            switcherBuilder.BuildCameraControllerSwitcher(player, Fake.Of<IAirplaneController>(), playerView);

            IUnityAPI unityApi = Fake.Of<IUnityAPI>(out Fake unityFake);
            unityFake.Return(nameof(IUnityAPI.StartCoroutineDelegate), (StartCoroutineDelegate)host.StartCoroutine);
            IScreenFadeController fade = Fake.Of<IScreenFadeController>(out Fake fadeFake);
            // The fade calls its completion Action at once and returns null, so whatever follows
            // the long fade runs without waiting.
            fadeFake.Returns[nameof(IScreenFadeController.BeginLongFade)] = args => { ((Action)args[0]).Invoke(); return null; };
            IGameRoundController round = Fake.Of<IGameRoundController>(out Fake roundFake);
            roundFake.Return(nameof(IGameRoundController.RoundInProgress), true);
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            // Only id 5, the one passed to OnDie, resolves to the killer; every other id gives
            // null.
            storageFake.Returns[nameof(ICharactersStorage.GetCharacterById)] = args => (int)args[0] == 5 ? killer : null;
            ITranslator translator = Fake.Of<ITranslator>(out Fake translatorFake);
            // The format's {0} takes the killer's nickname and {1} comes out empty here. The shown
            // text is upper-cased, which gives "KILLER KILLED YOU WITH ".
            translatorFake.Return(nameof(ITranslator.Get), "{0} killed you with {1}");
            IFollowingCamera following = Fake.Of<IFollowingCamera>(out Fake followingFake);
            var killCamera = new KillCameraController(Fake.Of<ISpawnPointProviderPlayer>(), switcher, round, fade, unityApi,
                storage, translator, Fake.Of<IWeaponDataProvider>(), following);
            var killCameraView = new RecordingView<EKillCameraLogicUnit>();
            killCamera.Bind(killCameraView);
            killCamera.Initialize(player);

            // The first spawn produces the first FirstPerson switch and the death produces
            // FollowingCamera. OnDie's callback raises OnSpawn again, and that respawn produces
            // the last FirstPerson.
            playerFake.Raise(nameof(IPlayer.OnSpawn));
            killCamera.OnDie(5, string.Empty, true, () => playerFake.Raise(nameof(IPlayer.OnSpawn)));
            Assert.Equal(new object[] { "KILLER KILLED YOU WITH " }, killCameraView.ValuesOf(EKillCameraLogicUnit.SetKillText).ToArray());
            // Following starts at the moment of death, before any tick.
            Assert.Single(followingFake.CallsTo(nameof(IFollowingCamera.Follow)));
            // Four one-second ticks let the kill camera finish: following stops once, the view
            // hides once and a fast fade finishes once.
            for (int i = 0; i < 4; i++) Engine.Tick(1f);

            Assert.Equal(new[] { ECameraControllerType.FirstPerson, ECameraControllerType.FollowingCamera, ECameraControllerType.FirstPerson }, switches);
            Assert.Single(followingFake.CallsTo(nameof(IFollowingCamera.Stop)));
            Assert.Single(killCameraView.ValuesOf(EKillCameraLogicUnit.Hide));
            Assert.Single(fadeFake.CallsTo(nameof(IScreenFadeController.FinishFastFade)));
        }
    }
}
