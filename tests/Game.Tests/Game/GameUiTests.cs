/*
 * Exercises the in-game UI controllers against faked character storage, a recording view and real
 * Unity objects, checking what each one shows rather than how it is drawn. Each test builds one
 * controller, binds it to a view or a faked HUD, drives it through its public calls or raised
 * model events, and then reads back what the view recorded or what the scene objects now hold.
 * Tests that create scene objects or advance time call Engine.Reset first so that objects and time
 * from earlier tests do not leak in.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Enums;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.CrosshairHit.Controllers;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Views;
using GameCore.Game.DamageIndicator.Controllers;
using GameCore.Game.EntitiesBuilders.Builders;
using GameCore.Game.DamageIndicator.Enums;
using GameCore.Game.Enums;
using GameCore.Game.GameEventsInfo.Controllers;
using GameCore.Game.GameEventsInfo.Data;
using GameCore.Game.GameEventsInfo.Enums;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.PlayersTable.Controllers;
using GameCore.Game.PlayersTable.Enums;
using GameCore.Game.Pool;
using GameCore.Game.UiLayoutDataProvider.Implementations;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using General.ResourceProviders.Interfaces;
using General.ResourceProviders;
using General.WindowFSM.Interfaces;
using MVC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;
using static Game.Tests.Game.Characters;

namespace Game.Tests.Game
{
    /// <summary>
    /// Each test stands alone and builds its own storage, view and controller, so no state is
    /// shared between them.
    /// </summary>
    public class GameUiTests
    {
        /// <summary>
        /// Reads the text of the first Text component under the row whose GameObject has the given
        /// name, inactive children included; First throws if no child has that name, which fails
        /// the test.
        /// </summary>
        private static string TextOf(GameObject row, string field) =>
            row.GetComponentsInChildren<Text>(true).First(t => t.gameObject.name == field).text;

        [Fact]
        public void ThePlayersTableListsTheCharactersByKillsAndMarksTheLocalPlayer()
        {
            // The fake storage hands back three characters whose first argument is the kill count:
            // ids 1, 2 and 3 hold 1, 5 and 3 kills, and id 2 is the local player.
            Engine.Reset();
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            storageFake.Return(nameof(ICharactersStorage.GetCharacters),
                new[] { Character(1, id: 1), Character(5, id: 2, isLocal: true), Character(3, id: 3) });
            var table = new PlayersTableController(storage, new PoolWrapper(), Fake.Of<IWindowFSM<EGameWindowType>>());
            var view = new RecordingView<EPlayersTableLogicUnit>();
            table.Bind(view);

            // Each row the table adds is recorded as an AddInfo value, in the order the table
            // added them.
            table.UpdatePlayersTable();

            var rows = view.ValuesOf(EPlayersTableLogicUnit.AddInfo).Cast<GameObject>().ToList();
            // Sorting by kills from most to fewest gives 5, 3, 1, so the expected order of names
            // is Player2, Player3, Player1.
            Assert.Equal(new[] { "Player2", "Player3", "Player1" }, rows.Select(r => TextOf(r, "_playerNameText")));
            Assert.Equal(new[] { "5", "3", "1" }, rows.Select(r => TextOf(r, "_playerKillsText")));
            // The local player's row is the first one here, since id 2 has the most kills, and its
            // name image is expected to be tinted yellow.
            Assert.Equal(Color.yellow, rows[0].GetComponentsInChildren<Image>(true).First(i => i.gameObject.name == "_playerNameImage").color);
            // The count of players is pushed to the view once, as 3, not once per row.
            Assert.Equal(new object[] { 3 }, view.ValuesOf(EPlayersTableLogicUnit.SetNumberOfPlayers).ToArray());
        }

        [Fact]
        public void TheEventsFeedShowsAtMostFourRowsWithTheirIconsAndClearsThemInTime()
        {
            Engine.Reset();
            // The feed needs its icons loaded before drawing, or the rows would have no sprite to
            // show.
            var feed = new GameEventsInfoController(new PoolWrapper(), new UnityResourceProvider());
            var view = new RecordingView<EGameEventsInfoLogicUnit>();
            feed.Bind(view);
            feed.LoadGameEventIcons();

            // Six kill events are drawn in a row, two more than the feed may show at once.
            for (int i = 0; i < 6; i++)
            {
                feed.DrawEvent(new GameEventInfo(EGameEvent.PlayerKillRifle, "Killer" + i, "Killed" + i));
            }

            // Distinct merges rows that were recorded more than once, so each GameObject is
            // checked once however often it was shown.
            var rows = view.ValuesOf(EGameEventsInfoLogicUnit.ShowInfoRow).Cast<GameObject>().Distinct().ToList();
            Assert.Equal(4, rows.Count(r => r.activeSelf));
            // With six events and a cap of four, the newest, Killer5, must still be visible and
            // the older Killer1 must have been pushed out.
            Assert.Contains(rows, r => r.activeSelf && TextOf(r, "_playerSenderText") == "Killer5");
            Assert.DoesNotContain(rows, r => r.activeSelf && TextOf(r, "_playerSenderText") == "Killer1");
            Assert.All(rows.Where(r => r.activeSelf), r => Assert.NotNull(r.GetComponentInChildren<Image>(true).sprite));

            // Four one-second ticks are expected to be enough for every shown row to be cleared.
            for (int i = 0; i < 4; i++) Engine.Tick(1f);
            Assert.DoesNotContain(rows, r => r.activeSelf);
        }

        [Fact]
        public void TheDamageIndicatorPointsAtTheAttackerFromWhereThePlayerLooks()
        {
            // The attacker, id 9, starts at (0, 0, 10); every other id is resolved by the fake
            // storage to the local player.
            ICharacter attacker = Character(0, id: 9, position: new Vector3(0f, 0f, 10f));
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            IPlayer player = Character<IPlayer>(0, isLocal: true, id: 1);
            storageFake.Returns[nameof(ICharactersStorage.GetCharacterById)] = args => (int)args[0] == 9 ? attacker : player;
            // The player looks along yaw 90, so its forward direction is +x.
            Fake.Of(player.Model).Return(nameof(ICharacterModel.Rotation), new Vector3(0f, 90f, 0f));
            var indicator = new DamageIndicatorController(storage);
            var view = new RecordingView<EDamageIndicatorLogicUnit>();
            indicator.Bind(view);
            indicator.Initialize(player);

            // First hit: the attacker at +z lies to the player's left, which is expected to show
            // as -90.
            Fake.Of(player.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Rifle, 9, 10);
            // Moving the attacker to (10, 0, 0) puts it straight ahead, so the second hit is
            // expected to show as 0.
            Fake.Of(attacker.Model).Return(nameof(ICharacterModel.Position), new Vector3(10f, 0f, 0f));
            Fake.Of(player.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Rifle, 9, 10);
            // The third hit comes from id 1, which the storage resolves to the player itself, and
            // it is expected to add no value, so only two values are recorded.
            Fake.Of(player.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Melee, 1, 1);

            Assert.Equal(new object[] { -90f, 0f }, view.ValuesOf(EDamageIndicatorLogicUnit.ShowHit).ToArray());
        }

        [Fact]
        public void TheHudLayoutComesFromTheDataOfTheChosenMode()
        {
            Engine.Reset();
            var hud = new GameObject("HUD");
            // The HUD object sits under a Canvas, and its children are matched by name to the
            // entries in the layout data.
            hud.transform.SetParent(new GameObject("Canvas").transform);
            var moveStick = (RectTransform)new GameObject("MoveStick").transform;
            var shotButton = (RectTransform)new GameObject("ShotButton").transform;
            moveStick.SetParent(hud.transform);
            shotButton.SetParent(hud.transform);
            var layout = new UiLayoutDataProvider(new UnityResourceProvider());
            layout.LoadData("Jsons/UiLayout/");

            // Selecting a mode is expected to write anchored position, anchors and size from that
            // mode's data onto the matching children.
            layout.SelectMode(EGameUiLayoutMode.UiLayoutDefault);
            Assert.Equal(new Vector2(-200f, 250f), shotButton.anchoredPosition);
            Assert.Equal(new Vector2(1f, 0f), shotButton.anchorMin);
            Assert.Equal(new Vector2(300f, 300f), moveStick.sizeDelta);

            // Switching modes moves the shot button again and gives it new anchors, so the values
            // of the mode chosen last win.
            layout.SelectMode(EGameUiLayoutMode.UiLayoutAlternate);
            Assert.Equal(new Vector2(200f, 500f), shotButton.anchoredPosition);
            Assert.Equal(new Vector2(0f, 0f), shotButton.anchorMin);

            // A HUD child with no entry in the layout data makes a fresh provider throw when a
            // mode is selected.
            new GameObject("Unknown").transform.SetParent(hud.transform);
            layout = new UiLayoutDataProvider(new UnityResourceProvider());
            layout.LoadData("Jsons/UiLayout/");
            Assert.Throws<System.Exception>(() => layout.SelectMode(EGameUiLayoutMode.UiLayoutDefault));
        }

        [Fact]
        public void TheCrosshairShowsTheLocalPlayersHitsForAMoment()
        {
            ICharacter local = Character(0, isLocal: true, id: 1);
            ICharacter enemy = Character(0, id: 2);
            ICharactersStorage storage = Fake.Of<ICharactersStorage>(out Fake storageFake);
            storageFake.Return(nameof(ICharactersStorage.GetCharacters), new[] { local, enemy })
                .Return(nameof(ICharactersStorage.GetLocalCharacter), local);
            IHudController hud = Fake.Of<IHudController>(out Fake hudFake);
            var crosshair = new CrosshairHitController(hud, storage);
            // The crosshair controller hooks the damage events of the characters returned by the
            // storage.
            crosshair.Inititalize();

            // A hit dealt by someone other than the local player, and a hit taken by the local
            // player, are both ignored, so the HUD receives no call at all.
            Fake.Of(enemy.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Rifle, 3, 10);
            Fake.Of(local.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Rifle, 1, 10);
            Assert.Empty(hudFake.Calls);

            // Only a hit dealt by the local player, id 1, to another character turns the crosshair
            // marker on.
            Fake.Of(enemy.Model).Raise(nameof(ICharacterModel.OnTakeDamage), EHitType.Normal, EWeaponType.Rifle, 1, 10);
            crosshair.CustomUpdate(0.1f);
            Assert.Equal(new[] { new object[] { EHudControllerElement.CrosshireHit, true } },
                hudFake.CallsTo(nameof(IHudController.SetElementState)));
            // By 0.3 seconds in total the marker has been switched off again, which is the last
            // SetElementState call.
            crosshair.CustomUpdate(0.2f);
            Assert.Equal(new object[] { EHudControllerElement.CrosshireHit, false },
                hudFake.CallsTo(nameof(IHudController.SetElementState)).Last());
        }

        [Fact]
        public void TheWeaponSelectorShownIsTheOneOfTheLayoutModeAndFollowsItsChange()
        {
            Engine.Reset();
            // The container is filled by hand with the services the builder resolves: shared
            // settings, the scene storage, a resource provider and faked weapon services.
            var container = new DiContainer();
            var sharedData = SharedData.GetDefault();
            var storage = new GameObject("Storage").AddComponent<GameMonoBehaviorStorage>();
            storage.WeaponSelectorParent = new GameObject("WeaponSelectorParent").transform;
            container.Bind<SharedData>().FromInstance(sharedData);
            container.Bind<GameMonoBehaviorStorage>().FromInstance(storage);
            container.Bind<IResourceProvider>().FromInstance(new UnityResourceProvider());
            container.Bind<IWeaponDataProvider>().FromInstance(Fake.Of<IWeaponDataProvider>());
            container.Bind<IWeaponDefaultSelector>().FromInstance(Fake.Of<IWeaponDefaultSelector>());
            var builder = new WeaponSelectorBuilder(container);

            // Building for the local player places both selector views under WeaponSelectorParent
            // and shows only the one for the current layout mode, which is the default here.
            builder.Build(Character<IPlayer>(0, isLocal: true));
            var defaultView = storage.WeaponSelectorParent.GetComponentInChildren<WeaponSelectorViewDefault>(true);
            var alternateView = storage.WeaponSelectorParent.GetComponentInChildren<WeaponSelectorViewAlternate>(true);
            Assert.True(defaultView.gameObject.activeSelf);
            Assert.False(alternateView.gameObject.activeSelf);
            // The selector the builder exposes must be the one the container resolves for
            // IWeaponSelector.
            Assert.Same(builder.CurrentWeaponSelector, container.Resolve<IWeaponSelector>());

            var defaultSelector = builder.CurrentWeaponSelector;
            // Saving the shared data with the alternate mode is what triggers the switch; the
            // builder is not called again.
            sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutAlternate;
            sharedData.Save();

            Assert.False(defaultView.gameObject.activeSelf);
            Assert.True(alternateView.gameObject.activeSelf);
            // The switch swaps which view is active and creates a new selector, which the
            // container then resolves in place of the old one.
            Assert.NotSame(defaultSelector, builder.CurrentWeaponSelector);
            Assert.Same(builder.CurrentWeaponSelector, container.Resolve<IWeaponSelector>());
        }
    }
}
