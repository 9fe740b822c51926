/*
 * Checks the in-game network rules and what happens on a disconnect. One test builds
 * GameNetworkRulesBuilder over the Photon services rig, raises the EU region ping and counts
 * disconnects over simulated frames. Two others build it over interfaces from Fake.Of and read
 * back the timeout, ping and room-property calls it makes. The last runs DisconnectEventBuilder
 * and follows one disconnect through the message box's action to input lock, bot removal and the
 * Login scene, then repeats it with the results window open.
 */
using System;
using System.Collections.Generic;
using Game.Tests.Network;
using GameCore.Enums;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.MessageBox.Interfaces;
using General.SceneNavigation.Interfaces;
using PluginWrappers.Localization.Interfaces;
using GameCore.Game.EntitiesBuilders.Builders;
using Network.Interfaces;
using Network.PhotonCloud;
using PluginWrappers.Advertisings.Interfaces;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class NetworkRulesTests
    {
        [Fact]
        public void InTheRoundAHighPingForItsTimeOutDisconnects()
        {
            var configs = Characters.Configs();
            var rig = new PhotonServicesRig();
            rig.ConnectToLobby(CloudRegionCode.eu);
            // The ping provider is added to the disconnect observer's own game object, so both
            // live on the rig's scene object.
            var pingProvider = rig.DisconnectObserver.gameObject.AddComponent<PhotonPingProvider>();
            int disconnects = 0;
            // Each disconnect the observer reports bumps this counter, and the test expects
            // exactly one.
            rig.DisconnectObserver.SetDisconnectCallback(() => disconnects++);
            new GameNetworkRulesBuilder(configs, rig.DisconnectObserver, Fake.Of<IAds>(), pingProvider, rig.RoomProperties).Build();

            // Server is reached through the type, so the ping table is static and shared between
            // tests; the old EU value is kept here and restored in finally so no later test starts
            // with a 1000 ping.
            int ping = PhotonServicesRig.Server.RegionPings[CloudRegionCode.eu];
            PhotonServicesRig.Server.RegionPings[CloudRegionCode.eu] = 1000;
            try
            {
                // After 90 frames at the high ping there must still be no disconnect, and within
                // 20 more there must be one, so the disconnect lands in that window and not the
                // moment the ping rises.
                PhotonServicesRig.Frames(90);
                Assert.Equal(0, disconnects);
                PhotonServicesRig.Frames(20);
            }
            finally
            {
                PhotonServicesRig.Server.RegionPings[CloudRegionCode.eu] = ping;
            }

            Assert.Equal(1, disconnects);
            // Besides the callback firing, the Photon connection itself must be closed.
            Assert.False(PhotonNetwork.connected);
        }

        [Fact]
        public void ThePauseTimeOutComesFromTheConfigsAndIsOffWhileAnAdIsOpen()
        {
            var configs = Characters.Configs();
            // The out Fake records each call to the observer, so the order of the timeout calls
            // can be compared below.
            INetworkDiconnectObserver observer = Fake.Of<INetworkDiconnectObserver>(out Fake observerFake);
            INetworkPingProvider<CloudRegionCode> pingProvider = Fake.Of<INetworkPingProvider<CloudRegionCode>>();
            IAds ads = Fake.Of<IAds>(out Fake adsFake);
            new GameNetworkRulesBuilder(configs, observer, ads, pingProvider, Fake.Of<INetworkProperties>()).Build();
            // The ads callback is the first argument of the first SetOnShowAd call; calling it
            // with true and then false plays an ad opening and closing.
            var onShowAd = (Action<bool>)adsFake.CallsTo(nameof(IAds.SetOnShowAd))[0][0];

            onShowAd(true);
            onShowAd(false);

            // Three calls in order: 10 from the configs at Build, float.MaxValue while the ad is
            // open so the pause cannot time out, then 10 again once it closes.
            Assert.Equal(new object[] { new object[] { 10f }, new object[] { float.MaxValue }, new object[] { 10f } },
                observerFake.CallsTo(nameof(INetworkDiconnectObserver.SetDisconnectBackgroundTimeout)));
        }

        [Fact]
        public void APlayerWhoEntersWithAHighPingClosesTheRoomAndIsNotDisconnectedByPing()
        {
            var configs = Characters.Configs();
            INetworkDiconnectObserver observer = Fake.Of<INetworkDiconnectObserver>(out Fake observerFake);
            INetworkPingProvider<CloudRegionCode> pingProvider = Fake.Of<INetworkPingProvider<CloudRegionCode>>(out Fake pingFake);
            // Every GetPing returns 1000, so the local player counts as entering on a high ping.
            pingFake.Return(nameof(INetworkPingProvider<CloudRegionCode>.GetPing), 1000);
            var values = new Dictionary<string, object>();

            // Room.Properties(true, ...) makes the local player master and stores writes in
            // values, where roomIsClosed is read back.
            new GameNetworkRulesBuilder(configs, observer, Fake.Of<IAds>(), pingProvider, Room.Properties(true, values)).Build();

            // A high-ping entrant turns ping disconnects off and lifts the pause timeout to
            // float.MaxValue instead of being dropped, and no maximum ping is set at all.
            Assert.Equal(new object[] { false }, observerFake.CallsTo(nameof(INetworkDiconnectObserver.SetDisconnectByPingEnable))[0]);
            Assert.Equal(new object[] { float.MaxValue }, observerFake.CallsTo(nameof(INetworkDiconnectObserver.SetDisconnectBackgroundTimeout))[0]);
            Assert.Empty(observerFake.CallsTo(nameof(INetworkDiconnectObserver.SetMaxPingForDisconnect)));
            Assert.Equal(true, values["roomIsClosed"]);
        }

        [Fact]
        public void ADisconnectInTheRoundLocksTheInputRemovesTheBotsAndLeadsBackToTheLogin()
        {
            IInputController input = Fake.Of<IInputController>(out Fake inputFake);
            IBotManager bots = Fake.Of<IBotManager>(out Fake botsFake);
            IBattleResultsController results = Fake.Of<IBattleResultsController>(out Fake resultsFake);
            IMessageBox messageBox = Fake.Of<IMessageBox>(out Fake messageBoxFake);
            ISceneNavigation<ESceneType> navigation = Fake.Of<ISceneNavigation<ESceneType>>(out Fake navigationFake);
            // One remote character, id 2, whose current weapon is null, is all the storage
            // returns, so the disconnect runs over an unarmed character.
            var unarmedRemotePlayer = Characters.Character(0, id: 2);
            Fake.Of(unarmedRemotePlayer.WeaponsContainer).Return(nameof(IWeaponsContainer.CurrentWeapon), null);
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            storageFake.Return(nameof(ICharactersStorage.GetCharacters), new[] { unarmedRemotePlayer });
            var disconnect = new DisconnectEventBuilder(input, bots, storage, results,
                Fake.Of<IBattlePerfomanceController>(), Fake.Of<IAnalyticsEvents>(), Fake.Of<IGameRoundController>(),
                messageBox, Fake.Of<ITranslator>(), navigation, Fake.Of<IHudController>());
            // Build hands over the local player and has to come before Diconnect.
            disconnect.Build(Characters.Character<IPlayer>(0, isLocal: true));

            // The third argument of the shown message is its button action; invoking it plays the
            // player confirming the message before the checks below.
            disconnect.Diconnect();
            ((Action)messageBoxFake.CallsTo(nameof(IMessageBox.ShowMessage))[0][2]).Invoke();

            Assert.Equal(new object[] { true }, inputFake.CallsTo(nameof(IInputController.SetInputLockState))[0]);
            Assert.Single(botsFake.CallsTo(nameof(IBotManager.RemoveAllBots)));
            Assert.Equal(new object[] { ESceneType.Login }, navigationFake.CallsTo(nameof(ISceneNavigation<ESceneType>.LoadSceneAsync))[0]);

            // With the results window reported open, a second Diconnect shows no new message, so
            // ShowMessage stays at its single call.
            resultsFake.Return(nameof(IBattleResultsController.IsOpen), true);
            disconnect.Diconnect();
            Assert.Single(messageBoxFake.CallsTo(nameof(IMessageBox.ShowMessage)));
        }
    }
}
