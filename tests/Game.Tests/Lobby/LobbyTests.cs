/*
 * Drives the Lobby scene through LobbyRig the way a player would, by clicking buttons, typing into
 * fields and stepping frames. It then reads back view texts, shared data, the room data provider
 * and the recorded scene loads. It covers the first screen, finding or creating a room, the room
 * list, general settings, and the language and server settings. Tests that need the network call
 * Connect first, while the nickname and volume test runs without it.
 */
using System.Linq;
using Game.Tests.Network;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Shared;
using General.SettingsWindow.Views;
using Network.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Lobby.LobbyRig;

namespace Game.Tests.Lobby
{
    public class LobbyTests
    {
        [Fact]
        public void EnteringTheLobbyShowsThePlayerTheBalanceAndLoadsMapsSkinsBankTasksAndRegions()
        {
            // The balance is seeded into PlayerPrefs before the scene loads and must show as 1
            // 700, with a space between the thousands.
            var rig = new LobbyRig(() => PlayerPrefs.SetString("currencyStorage", "{\"Soft\":1700}"));
            var sharedData = rig.Shared.Container.Resolve<SharedData>();

            Assert.Equal(sharedData.PlayerNickname, Text(rig.Storage.LobbyPlayerInfoView, "_playerNicknameText"));
            Assert.Equal("Respect: 0", Text(rig.Storage.LobbyPlayerInfoView, "_playerDangerText"));
            Assert.Equal("1 700", Text(rig.Storage.DrawBalanceView, "_softCurrencyCountText"));
            Assert.Equal("Island", Text(rig.Storage.MapSelectorControllerView, "_mapNameText"));
            Assert.Equal(6, Get<Transform>(rig.Storage.ShopSkinsView, "_skinsParent").childCount);
            Assert.Equal("Soldier", sharedData.SkinName);
            Assert.Equal(3, Get<Transform>(rig.Storage.ShopBankView, "_iapsParent").childCount);
            Assert.Equal(3, Get<Transform>(rig.Storage.DailyTasksWindowView, "_parent").childCount);
            Assert.Equal(6, Get<Transform>(rig.Storage.SettingsServerView, "_regionsListParent").childCount);
            Assert.True(Get<Text>(rig.Storage.RoomSelectorControllerView, "_noRoomsFoundText").gameObject.activeSelf);
            // Everything above is filled before connecting; only the battle button stays disabled
            // until the lobby is joined, and two frames after Connect it is enabled.
            Assert.False(Get<Button>(rig.Storage.MainMenuView, "_battleGameButton").interactable);

            rig.Connect();
            rig.Frames(2);

            Assert.True(Get<Button>(rig.Storage.MainMenuView, "_battleGameButton").interactable);
            // Dispose ends the infrastructure this test built.
            rig.Infrastructure.Dispose();
        }

        [Fact]
        public void BattleInAModeJoinsOrCreatesARoomOnAnEnabledMapAndLoadsTheGame()
        {
            var rig = new LobbyRig();
            rig.Connect();

            Click(rig.Storage.MainMenuView, "_battleGameButton");
            Assert.True(Shown(rig.Storage.SelectModeView));
            Click(rig.Storage.SelectModeView, "_survivalButton");
            // Ten frames let the join-or-create finish before the Game scene load is checked.
            rig.Frames(10);

            var room = rig.Shared.Container.Resolve<INetworkRoomDataProvider>();
            Assert.True(rig.Loaded(ESceneType.Game));
            Assert.Equal(EGameMode.Survival, room.GetGameMode());
            // Either map may be picked, so both keys are accepted.
            Assert.Contains(room.GetMapKey(), new[] { "Map01", "Map02" });
        }

        [Fact]
        public void ACreatedRoomCarriesTheSelectedMapModeAndName()
        {
            var rig = new LobbyRig();
            rig.Connect();

            // One step right moves the selector from Island to Desert, whose room key is Map02.
            Click(rig.Storage.MapSelectorControllerView, "_rightButton");
            Assert.Equal("Desert", Text(rig.Storage.MapSelectorControllerView, "_mapNameText"));
            Click(rig.Storage.RoomCreatorControllerView, "_survivalButton");
            Get<InputField>(rig.Storage.RoomCreatorControllerView, "_roomNameInputField").text = "MyRoom";
            Click(rig.Storage.RoomCreatorControllerView, "_createRoomButton");
            rig.Frames(10);

            var room = rig.Shared.Container.Resolve<INetworkRoomDataProvider>();
            Assert.True(rig.Loaded(ESceneType.Game));
            Assert.Equal("Map02", room.GetMapKey());
            Assert.Equal(EGameMode.Survival, room.GetGameMode());
            Assert.Equal("MyRoom", room.GetRoomName());
            // A created room starts with 600 round time left.
            Assert.Equal(600f, room.GetRoomRoundTimeLeft());
        }

        [Fact]
        public void TheRoomListRefreshesWithoutClosedRoomsAndAFullRoomIsNotJoined()
        {
            var rig = new LobbyRig();
            rig.Connect();
            var region = PhotonNetwork.networkingPeer.CloudRegion;
            // Full has room for one, and that place is taken by the added remote player; Closed is
            // marked closed and must not be listed.
            var full = PhotonServicesRig.RemoteRoom(region, "Full", EGameMode.Deathmatch, false, 1);
            PhotonServicesRig.RemoteRoom(region, "Closed", EGameMode.Survival, true);
            PhotonServicesRig.RemoteRoom(region, "Open", EGameMode.Deathmatch, false);
            PhotonStandInServer.Instance.AddRemotePlayer(full, "Other");
            // 25 frames let the room list refresh and pick up the new rooms.
            rig.Frames(25);

            var rows = Get<GameObject>(rig.Storage.RoomSelectorControllerView, "_content").GetComponentsInChildren<GameCore.Lobby.RoomSelector.Views.RoomRowView>();
            // Rows are sorted by name, so the order in which they were created does not matter.
            Assert.Equal(new[] { "Full", "Open" }, rows.Select(r => Text(r, "_roomNameText")).OrderBy(n => n));
            Assert.False(Get<Text>(rig.Storage.RoomSelectorControllerView, "_noRoomsFoundText").gameObject.activeSelf);

            Click(rows.Single(r => Text(r, "_roomNameText") == "Full"), "_joinButton");
            rig.Frames(5);
            // Joining the full room loads nothing and leaves the first row's join button enabled.
            Assert.False(rig.Loaded(ESceneType.Game));
            Assert.True(Get<Button>(rows[0], "_joinButton").interactable);

            Click(rows.Single(r => Text(r, "_roomNameText") == "Open"), "_joinButton");
            rig.Frames(5);
            Assert.True(rig.Loaded(ESceneType.Game));
        }

        [Fact]
        public void GeneralSettingsRejectABadNicknameAndSaveAGoodOneAndTheVolumes()
        {
            var rig = new LobbyRig();
            var sharedData = rig.Shared.Container.Resolve<SharedData>();
            var view = rig.Storage.SettingsGeneralView;
            var nickname = sharedData.PlayerNickname;
            var input = Get<InputField>(view, "_nicknameInputField");

            // "ab" breaks the 4-to-12 rule, so the error is shown and both the stored nickname and
            // the field keep their old value.
            input.text = "ab";
            Click(view, "_nicknameChangeButton");
            Assert.Equal("The nickname must be 4 to 12 characters long", Text(view, "_nicknameErrorText"));
            Assert.Equal(nickname, sharedData.PlayerNickname);
            Assert.Equal(nickname, input.text);

            // Hunter42 has eight characters, so it is accepted and saved along with the volumes.
            input.text = "Hunter42";
            Click(view, "_nicknameChangeButton");
            Get<Slider>(view, "_musicVolumeSlider").value = 0.25f;
            Get<Slider>(view, "_soundsVolumeSlider").value = 0.75f;

            Assert.Equal("Hunter42", sharedData.PlayerNickname);
            Assert.Equal("Hunter42", Text(rig.Storage.LobbyPlayerInfoView, "_playerNicknameText"));
            Assert.Equal(0.25f, sharedData.MusicVolume);
            Assert.Equal(0.75f, sharedData.SoundVolume);
            // The nickname reaches PlayerPrefs under SharedData, so it outlives the scene.
            Assert.Contains("Hunter42", PlayerPrefs.GetString("SharedData", ""));
        }

        [Fact]
        public void LanguageAndServerSettingsSwitchTheLanguageAndReconnectToTheChosenRegion()
        {
            var rig = new LobbyRig();
            rig.Connect();
            var translator = rig.Shared.Container.Resolve<PluginWrappers.Localization.Interfaces.ITranslator>();

            // Choosing Russian switches the translator and disables the button for the language
            // now in use.
            Click(rig.Storage.SettingsLanguageView, "_russianButton");
            Assert.Equal(SystemLanguage.Russian, translator.CurrentLanguage);
            Assert.False(Get<Button>(rig.Storage.SettingsLanguageView, "_russianButton").interactable);

            Click(rig.Storage.SettingsGeneralView, "_openButton");
            Click(rig.Storage.SettingsServerView, "_openButton");
            // Forty frames give the region pings time to arrive before the asia row's text is
            // checked to end with " ms.".
            rig.Frames(40);
            var rows = Get<Transform>(rig.Storage.SettingsServerView, "_regionsListParent").GetComponentsInChildren<SelectRegionRowView>();
            var asia = rows.Single(r => r.Region == CloudRegionCode.asia);
            Assert.EndsWith(" ms.", Text(asia, "_text"));

            Click(asia, "_selectButton");
            // Choosing a region asks for confirmation, and the message box's action button
            // confirms it.
            Click(rig.Storage.MessageBoxControllerView, "_actionButton");

            Assert.Equal(CloudRegionCode.asia, rig.Shared.Container.Resolve<SharedData>().PreferredRegion);
            // The new region is stored as preferred, and the Login scene is loaded through
            // LoadScene rather than LoadSceneAsync to reconnect.
            Assert.True(rig.Loaded(ESceneType.Login, "LoadScene"));
        }
    }
}
