/*
 * Plays whole rounds of each game mode through the real start, Loading and Game scenes, and checks
 * what a player would see and what the game records. Each test builds a restart rig whose scene
 * factory adds the scene content and then constructs GameInfrastructure. The rig keeps the
 * infrastructure's DI container and the scene's view storage for later lookups. Taps are made by
 * calling button handlers and collisions are reported by hand. A log handler collects each logged
 * exception, so every test ends by asserting there were none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.Avatars.Views;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Bullets.Implementations;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.DropItems.Items.Views;
using GameCore.Game.Enums;
using GameCore.Game.GameEventsInfo.Views;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.InventoryWindow.Views;
using GameCore.Game.Landing.Airplane.Views;
using GameCore.Game.Landing.Parachute.Views;
using GameCore.Game.SpawnPoints.Views;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using Shared.Interfaces;
using General.DailyTasks.General.Data;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenject;
using static Game.Tests.Lobby.LobbyRig;

namespace Game.Tests.Game
{
    // Rounds through the program's own joins: the start's restart path (a room joined on restart data), the Loading
    // scene, then GameInfrastructure on the Game scene. The content that a real Game scene and its prefabs hold is
    // supplied here: the HUD tree the UI layout data names, spawn points, a camera tagged MainCamera, the screen fade's
    // CanvasGroup, the inventory window's two weapon elements, the weapons' hands renderer, the parachute's colours,
    // the colliders and tags of bullets, avatars, drop items and the airplane, the Polygon spawn points, and the daily
    // task the Lobby had given. Where physics would report a collision or a trigger, the test reports it (Engine.Collide,
    // Engine.Trigger) on the objects the game made.
    public class GameSceneTests : IDisposable
    {
        /// <summary>
        /// The PlayerPrefs key of the daily task progress JSON, keyed by slot number.
        /// AddGameSceneContent seeds it and the deathmatch test reads it back.
        /// </summary>
        private const string DailyTaskProgressKey = "dailyTaskProgress";

        /// <summary>
        /// Holds the exceptions logged during the current test. xUnit makes a new instance for each
        /// test, so the list starts empty every time.
        /// </summary>
        private readonly List<string> _exceptions = new List<string>();
        private RestartRig _rig;
        /// <summary>
        /// The Game scene's DI container, taken from GameInfrastructure when the rig builds it. It
        /// is null until then, which PlayerAlive allows for.
        /// </summary>
        private DiContainer _game;
        /// <summary>
        /// The scene's MonoBehaviour storage, looked up when the scene content is added; the views
        /// that tests click and read come from it.
        /// </summary>
        private GameMonoBehaviorStorage _storage;

        [Fact]
        public void ADeathmatchRoundRunsFromTheStartToItsResultsAndBackToTheLobby()
        {
            Start(EGameMode.Deathmatch);
            var currency = _game.Resolve<ICurrencyStorage>();
            // The balance before the round, compared at the end with the reward.
            var balance = currency.GetCurrency(ECurrencyType.Soft);

            var names = _game.Resolve<IBotNamesProvider>();
            Assert.Equal(9, Bots.Count);
            Assert.All(Bots, bot => Assert.Equal(names.GetRandomBotNameById(bot.Id), bot.Nickname));
            // Runs frames until some bot is attacking a target. The assert after it repeats the
            // condition, so the test fails if it never held.
            _rig.Frames(() => Bots.Any(bot => bot.AiModel.CurrentAiAimState == EBotAiState.AttacksTarget && bot.AiModel.TargetCharacter != null));
            Assert.Contains(Bots, bot => bot.AiModel.CurrentAiAimState == EBotAiState.AttacksTarget && bot.AiModel.TargetCharacter != null);

            var weapon = Player.WeaponsContainer.CurrentWeapon;
            Assert.Equal("AK47", weapon.Name);
            // Holding the shot button is done by calling its pointer handlers directly, with no
            // event data.
            var shot = Get<Unity.CustomButton>(_storage.InputControllerView, "_shotButton");
            shot.OnPointerDown(null);
            // Frames run until at least three rounds have left the magazine, that is, until the
            // count falls below capacity minus 2.
            _rig.Frames(() => weapon.WeaponMagazine.BulletCount < weapon.WeaponData.BulletCount - 2);
            shot.OnPointerUp(null);
            Assert.True(weapon.WeaponMagazine.BulletCount < weapon.WeaponData.BulletCount);
            // Reload then refills the magazine to the full count in the weapon data.
            Click(_storage.InputControllerView, "_reloadButton");
            _rig.Frames(() => !weapon.WeaponMagazine.IsReloading);
            Assert.Equal(weapon.WeaponData.BulletCount, weapon.WeaponMagazine.BulletCount);

            _rig.Frames(ResultsShown, null, 1f);
            // Once the results show, the round timer reads 0:00.
            Assert.Equal("0:00", Texts(_storage.GameRoundTimerView).First());
            // The rank text is "#" followed by a digit from 1 to 9. The reward text must parse as
            // an int above zero, and int.Parse throws otherwise.
            Assert.Matches("#[1-9]", Text(_storage.BattleResultsView, "_rankText"));
            var reward = int.Parse(Text(_storage.BattleResultsView, "_rewardText"));
            Assert.True(reward > 0);
            Assert.Equal(Player.StatisticContainer.Kills.ToString(), Text(_storage.BattleResultsView, "_killsText"));
            // The reward is added to the soft currency, and a soft_currency analytics event is
            // recorded.
            Assert.Equal(balance + reward, currency.GetCurrency(ECurrencyType.Soft));
            Assert.Contains("soft_currency", YandexAppMetricaAndroid.ReportedEvents.Select(e => e.Key));

            // Closing the results returns to the Lobby and records battle_finish.
            Click(_storage.BattleResultsView, "_closeButton");
            _rig.Frames(() => SceneManager.GetActiveScene().name == "Lobby");
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Contains("battle_finish", YandexAppMetricaAndroid.ReportedEvents.Select(e => e.Key));
            // The seeded daily task in slot 1 went from progress 0 to 1 during this round.
            Assert.Equal(1, JsonMapper.ToObject<Dictionary<string, DailyTaskProgressData>>(PlayerPrefs.GetString(DailyTaskProgressKey, ""))["1"].Progress);
            Assert.Empty(_exceptions);
        }

        [Fact]
        public void ThePlayersBulletsHittingABotsColliderKillItAndTheKillIsCountedAndShown()
        {
            Start(EGameMode.Deathmatch);
            // The capsule collider of the first bot view found; every reported hit goes to it.
            var collider = UnityEngine.Object.FindObjectsOfType<BotAvatarControllerView>().First().GetComponent<CapsuleCollider>();
            var hp = new List<int>();
            var shot = Get<Unity.CustomButton>(_storage.InputControllerView, "_shotButton");

            shot.OnPointerDown(null);
            // Frames run until a bot dies. Meanwhile each live bullet of the player is reported as
            // hitting that collider, and after each hit the lowest Hp among the bots is recorded.
            _rig.Frames(() => Bots.Any(bot => !bot.Model.IsLive), () => HitWithPlayersBullets(collider, () => hp.Add(Bots.Min(bot => bot.Model.Hp))));
            shot.OnPointerUp(null);

            var killed = Assert.Single(Bots, bot => !bot.Model.IsLive);
            // Exactly one bot died, and the recorded Hp never rose across more than one hit: below
            // 100 after the first hit and 0 at the last.
            Assert.True(hp.Count > 1 && hp[0] < 100 && hp.Last() == 0 && hp.SequenceEqual(hp.OrderByDescending(h => h)));
            Assert.Equal(1, Player.StatisticContainer.Kills);
            var feed = Get<GameObject>(_storage.GameEventsInfoView, "_gameEventsInfo").GetComponentsInChildren<GameEventsInfoRowView>();
            // The kill feed has a row whose texts are exactly the player's nickname and then the
            // killed bot's. xUnit compares the arrays element by element.
            Assert.Contains(new[] { Player.Nickname, killed.Nickname }, feed.Select(Texts));
            Assert.Empty(_exceptions);
        }

        [Fact]
        public void ASurvivalRoundLandsFromTheAirplaneAndEndsWithItsResults()
        {
            Start(EGameMode.Survival);
            // The landing-area points are the children of its spawn points parent; the scene
            // content gives it three.
            var landingPoints = Points(Get<Transform>(_storage.SpawnPointProviderLandingAreaView, "_spawnPointsParent"));
            Assert.Equal(19, Bots.Count);
            // Nineteen bots start at landing-area points, and the landing timer shows 0:59.
            Assert.All(Bots, bot => Assert.Contains(bot.Model.Position, landingPoints));
            Assert.Equal("0:59", Texts(_storage.GameRoundLandingAreaTimerView).First());
            var cameras = _game.Resolve<ICameraControllerSwitcher>();

            // Frames run until an airplane view exists. The camera is then the airplane camera,
            // and drop items exist.
            _rig.Frames(() => UnityEngine.Object.FindObjectOfType<AirplaneControllerView>() != null, null, 0.5f);
            Assert.Equal(ECameraControllerType.AirplaneCamera, cameras.CurrentType);
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<DropItemView>());
            var airplane = UnityEngine.Object.FindObjectOfType<AirplaneControllerView>();
            var takeOff = airplane.transform.position;
            // Waits until the airplane has moved away from where it appeared.
            _rig.Frames(() => airplane.transform.position != takeOff);
            Assert.NotEqual(takeOff, airplane.transform.position);
            // Reports a collider named SpawnPointsAirplane in a trigger contact with the
            // airplane's collider, before the jump button is used.
            Engine.Trigger(new GameObject("SpawnPointsAirplane").AddComponent<SphereCollider>(), airplane.GetComponent<Collider>(), true);
            var jumpPoint = airplane.transform.position;
            // The jump leaves the player at the airplane's position and switches to the
            // third-person camera.
            Click(_storage.InputControllerView, "_airdropButton");
            // A predicate that never holds only lets frames pass before the checks.
            _rig.Frames(() => false, null, 0.1f);
            Assert.Equal(ECameraControllerType.ThirdPerson, cameras.CurrentType);
            Assert.Equal(jumpPoint, Player.Model.Position);

            // A collision with a ground collider ends the fall, and the camera returns to first
            // person.
            Engine.Collide(PlayerCollider(), new GameObject("Ground").AddComponent<SphereCollider>());
            _rig.Frames(() => false, null, 0.1f);
            Assert.Equal(ECameraControllerType.FirstPerson, cameras.CurrentType);

            _rig.Frames(ResultsShown, null, 3f);
            Assert.Matches("#[1-9]", Text(_storage.BattleResultsView, "_rankText"));
            Assert.Empty(_exceptions);
        }

        [Fact]
        public void APolygonRoundFromTheLobbysButtonRespawnsAKilledTrainingBotAndIsLeftThroughTheExitButton()
        {
            // Only CreateRig is called, not Start, because this test goes through the Lobby
            // instead of the restart path.
            CreateRig(EGameMode.Polygon);
            _rig.Shared.Container.Resolve<ISharedRestartGameDataController>().RemoveData(); // a first start: Login goes on to the Lobby
            // Runs until the client is in the lobby and the Lobby scene is active.
            _rig.Run(() => PhotonNetwork.insideLobby && SceneManager.GetActiveScene().name == "Lobby");
            var lobby = UnityEngine.Object.FindObjectOfType<LobbyMonoBehaviourStorage>();
            Click(lobby.MainMenuView, "_battleGameButton");
            Click(lobby.SelectModeView, "_polygonButton"); // shown in a debug build (IsDebugBuild)
            _rig.Frames(PlayerAlive);

            var polygon = _storage.SpawnPointProviderPolygonView;
            // Each of the ten stand points holds a bot, and no two bots share a point.
            var standPoints = PolygonPoints("_spawnPointsStandParent");
            var standBots = Bots.Where(bot => standPoints.Contains(bot.Model.Position)).ToList();
            Assert.Equal(standPoints.Count, standBots.Select(bot => bot.Model.Position).Distinct().Count());
            // Exactly one bot stands at an area point, and it holds a weapon other than its
            // default one.
            var areaBot = Assert.Single(Bots, bot => PolygonPoints("_spawnPointsAreaParent").Contains(bot.Model.Position));
            Assert.NotEqual(areaBot.WeaponsContainer.DefaultWeapon, areaBot.WeaponsContainer.CurrentWeapon);
            var wayStarts = Get<BotsGroupWayPoints[]>(polygon, "_spawnPointsGroupsForWay")[0].SpawnPointsPairs.Select(pair => pair.StartPoint.transform.position);
            // The remaining bots, in storage order, stand at the way group's start points, (10, 0,
            // 800) and (110, 0, 800).
            Assert.Equal(wayStarts, Bots.Except(standBots).Where(bot => bot != areaBot).Select(bot => bot.Model.Position));
            // The player starts at the player spawn point, (0, 0, -100).
            Assert.Equal(Get<GameObject>(polygon, "_spawnPointForPlayer").transform.position, Player.Model.Position);
            var dropPoints = PolygonPoints("_spawnPointsDropItemsParent");
            var weaponTypes = _game.Resolve<IWeaponDataProvider>().GetAllWeaponDatas().Select(w => w.WeaponType).Where(t => t != EWeaponType.Default).Distinct();
            // Each weapon type other than Default has one drop item at the drop point whose index
            // is its enum value. Both sides are sorted by x because the drop points lie 100 apart
            // along x, so the comparison ignores creation order.
            Assert.Equal(weaponTypes.Select(t => dropPoints[(int)t]).OrderBy(p => p.x),
                UnityEngine.Object.FindObjectsOfType<DropItemView>().Select(d => d.transform.position).OrderBy(p => p.x));

            var rifles = UnityEngine.Object.FindObjectsOfType<DropItemView>().Single(d => d.DropItem.GetItems().Any(i => i.Name == "AK47"));
            // The player's collider enters the trigger of the drop item that holds an AK47, which
            // fills the take window. Selecting AK47 and taking it equips the rifle.
            Engine.Trigger(rifles.GetComponent<Collider>(), PlayerCollider(), true);
            Get<Button>(UnityEngine.Object.FindObjectsOfType<TakeBackpackItemView>().Single(v => v.Name == "AK47"), "_selectItemButton").onClick.Invoke();
            Click(_storage.TakeBackpackWindowView, "_takeButton");
            Assert.Equal("AK47", Player.WeaponsContainer.CurrentWeapon.Name);
            var target = standBots[0];
            // The bot view whose position equals the target's gives the collider to hit.
            var collider = UnityEngine.Object.FindObjectsOfType<BotAvatarControllerView>().Single(v => v.transform.position == target.Model.Position).GetComponent<CapsuleCollider>();
            var shot = Get<Unity.CustomButton>(_storage.InputControllerView, "_shotButton");
            shot.OnPointerDown(null);
            _rig.Frames(() => !target.Model.IsLive, () => HitWithPlayersBullets(collider));
            shot.OnPointerUp(null);
            Assert.False(target.Model.IsLive);
            // After dying, the training bot comes back alive with full Hp.
            _rig.Frames(() => target.Model.IsLive, null, 0.1f);
            Assert.True(target.Model.IsLive);
            Assert.Equal(target.Model.MaxHp, target.Model.Hp);

            Click(_storage.GameSceneLogicView, "_exitButton");
            Assert.Equal("Leave the room?", Text(_storage.MessageBoxControllerView, "_messageText"));
            Click(_storage.MessageBoxControllerView, "_cancelButton"); // keeps the round: no battle_finish, no scene load
            _rig.Frames(() => false, null, 0.1f);
            Assert.Equal("PolygonGame", SceneManager.GetActiveScene().name);
            Click(_storage.GameSceneLogicView, "_exitButton");
            // Confirming leaves for the Lobby. Exactly one battle_finish is recorded, with finish
            // reason leave.
            Click(_storage.MessageBoxControllerView, "_actionButton");
            _rig.Frames(() => SceneManager.GetActiveScene().name == "Lobby");
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Equal("leave", YandexAppMetricaAndroid.ReportedEvents.Single(e => e.Key == "battle_finish").Value["finish_reason"]);
            Assert.Empty(_exceptions);
        }

        /// <summary>
        /// Throws if the local character is not an IPlayer.
        /// </summary>
        private IPlayer Player => (IPlayer)_game.Resolve<ICharactersStorage>().GetLocalCharacter();

        /// <summary>
        /// The only hit collider that is not on a bot's view is the player's; Single throws if
        /// there is not exactly one.
        /// </summary>
        private CapsuleCollider PlayerCollider() =>
            UnityEngine.Object.FindObjectsOfType<HitCollider>().Single(h => h.GetComponent<BotAvatarControllerView>() == null).GetComponent<CapsuleCollider>();

        /// <summary>
        /// Only bots, in storage order; characters that are not IBot are left out.
        /// </summary>
        private List<IBot> Bots => _game.Resolve<ICharactersStorage>().GetCharacters().OfType<IBot>().ToList();

        private bool ResultsShown() => Text(_storage.BattleResultsView, "_rankText") != "";

        private List<Vector3> PolygonPoints(string parent) => Points(Get<GameObject>(_storage.SpawnPointProviderPolygonView, parent).transform);

        /// <summary>
        /// Includes inactive texts, in hierarchy order.
        /// </summary>
        private static string[] Texts(Component view) => view.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();

        /// <summary>
        /// Skip(1) drops the parent's own Transform, which GetComponentsInChildren returns first;
        /// inactive children are left out.
        /// </summary>
        private static List<Vector3> Points(Transform parent) => parent.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToList();

        // Reports each live bullet the player fired as hitting the target collider, as physics would.
        private void HitWithPlayersBullets(Collider target, Action eachHit = null)
        {
            // Inactive pooled bullets and bullets fired by other characters are skipped.
            foreach (var bullet in UnityEngine.Object.FindObjectsOfType<BulletTemplate>().Where(b => b.gameObject.activeInHierarchy && b.OwnerId == Player.Id))
            {
                Engine.Collide(target, bullet.GetComponent<Collider>());
                eachHit?.Invoke();
            }
        }

        // Runs the start's restart path into the Game scene and on until the local player is alive.
        // (The Polygon test removes the restart data and goes on from the Lobby.)
        private void Start(EGameMode gameMode)
        {
            CreateRig(gameMode);
            _rig.Run(PlayerAlive);
        }

        private void CreateRig(EGameMode gameMode)
        {
            // The factory adds the scene content first and constructs GameInfrastructure after it.
            // The content and the prefab changes are therefore in place before the infrastructure
            // is constructed.
            _rig = new RestartRig(gameMode, shared =>
            {
                AddGameSceneContent();
                if (gameMode == EGameMode.Polygon)
                {
                    AddPolygonSpawnPoints();
                }
                var game = new GameInfrastructure(shared);
                // Reads the infrastructure's private _container field by reflection.
                _game = Get<DiContainer>(game, "_container");
                return game;
            });
            _rig.Shared.Container.Resolve<SharedData>().SkinName = "Soldier"; // the default skin, as the Lobby's shop selects it
            // Analytics events from earlier tests are cleared, so each test sees only its own.
            YandexAppMetricaAndroid.ReportedEvents.Clear();
            // Removed again in Dispose, which xUnit calls after each test.
            Application.logMessageReceived += OnLog;
        }

        /// <summary>
        /// False until the Game container exists, and also while there is no local character.
        /// </summary>
        private bool PlayerAlive() => _game != null && _game.Resolve<ICharactersStorage>().GetLocalCharacter()?.Model.IsLive == true;

        public void Dispose() => Application.logMessageReceived -= OnLog;

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                _exceptions.Add(condition + stackTrace);
            }
        }

        private void AddGameSceneContent()
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            var hud = new GameObject("HUD");
            hud.transform.SetParent(new GameObject("Canvas").transform);
            foreach (var name in new[] { "MoveStick", "ShotButton", "FistAttackButton", "AimButton", "JumpButton", "ReloadButton",
                "ActionButton", "WeaponSelector" })
            {
                new GameObject(name).transform.SetParent(hud.transform);
            }

            _storage = UnityEngine.Object.FindObjectOfType<GameMonoBehaviorStorage>();
            var views = new MonoBehaviour[] { _storage.SpawnPointProviderLandingAreaView, _storage.SpawnPointProviderPlayerView,
                _storage.SpawnPointProviderDropItemView, _storage.SpawnPointProviderAirplaneView, _storage.SpawnPointProviderWalkingCameraView };
            for (var v = 0; v < views.Length; v++)
            {
                // Each view gets three points, with y set to the view's index. For example, the
                // landing area at index 0 gets (10, 0, 50), (110, 0, 50) and (210, 0, 50).
                AddSpawnPoints(Get<Transform>(views[v], "_spawnPointsParent"), 3, new Vector3(10, v, 50));
            }

            _storage.ScreenFadeView.gameObject.AddComponent<CanvasGroup>();
            Set(_storage.InventoryWindowView.InventoryGroupWeaponWindowView, "_elements", new[] { WeaponElement(), WeaponElement() });
            // Prefab files are listed from the Resources/Pool directory next to the test binaries
            // and loaded by name.
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Pool"), "*.prefab"))
            {
                var prefab = Resources.Load<GameObject>("Pool/" + Path.GetFileNameWithoutExtension(file));
                prefab.GetComponent<WeaponPoints>()?.GetHands().AddComponent<SkinnedMeshRenderer>();
                // A prefab with both a bullet and a drop item component gets the Bullet tag,
                // because that check comes first.
                var tag = prefab.GetComponent<BulletTemplate>() != null ? "Bullet" : prefab.GetComponent<DropItemView>() != null ? "DropItem" : null;
                if (tag != null)
                {
                    prefab.tag = tag;
                    prefab.AddComponent<SphereCollider>();
                }
            }
            Set(Resources.Load<GameObject>("Pool/Parachute").GetComponent<ParachuteControllerView>(), "_colors", new[] { Color.white });
            Resources.Load<GameObject>("Airplane").AddComponent<SphereCollider>();
            foreach (var avatar in Resources.LoadAll<GameObject>("Characters"))
            {
                avatar.tag = "Player";
                Set(avatar.GetComponent<HitCollider>(), "_hitColliderInfos", new[] { new HitColliderInfo { Collider = avatar.GetComponent<CapsuleCollider>() } });
            }

            // Slot 1 holds a task at progress 0 of 3, and slots 2 and 3 hold nothing. The
            // deathmatch test expects progress 1 after its round.
            PlayerPrefs.SetString(DailyTaskProgressKey,
                "{\"1\":{\"Rank\":1,\"TaskId\":2,\"Progress\":0,\"TargetProgress\":3,\"FullValueForDone\":false},\"2\":null,\"3\":null}");
        }

        // The Polygon scene's points: the player's, ten under each of the drop items', area and stand parents, one way group.
        private void AddPolygonSpawnPoints()
        {
            var view = _storage.SpawnPointProviderPolygonView;
            Get<GameObject>(view, "_spawnPointForPlayer").transform.position = new Vector3(0, 0, -100);
            var parents = new[] { "_spawnPointsDropItemsParent", "_spawnPointsAreaParent", "_spawnPointsStandParent" };
            for (var p = 0; p < parents.Length; p++)
            {
                // Ten points go under each parent, starting at z 200, 400 and 600. For example,
                // the drop items' points run from (10, 0, 200) to (910, 0, 200).
                AddSpawnPoints(Get<GameObject>(view, parents[p]).transform, 10, new Vector3(10, 0, 200 * (p + 1)));
            }
            // One way group of two pairs; the polygon test compares bot positions with these start
            // points.
            Set(view, "_spawnPointsGroupsForWay", new[] { new BotsGroupWayPoints { SpawnPointsPairs = new[] { WayPair(0), WayPair(1) } } });
        }

        // Points 100 apart along x from the first.
        private static void AddSpawnPoints(Transform parent, int count, Vector3 first)
        {
            for (var i = 0; i < count; i++)
            {
                var point = new GameObject("SpawnPoint" + i).transform;
                point.SetParent(parent);
                point.position = first + new Vector3(100 * i, 0, 0);
            }
        }

        /// <summary>
        /// Pair i starts at (10 + 100·i, 0, 800) and finishes 100 further along z, at 900.
        /// </summary>
        private static SpawnPointsForWayPair WayPair(int i) => new SpawnPointsForWayPair
        {
            StartPoint = new GameObject("Start" + i) { transform = { position = new Vector3(10 + 100 * i, 0, 800) } },
            FinishPoint = new GameObject("Finish" + i) { transform = { position = new Vector3(10 + 100 * i, 0, 900) } }
        };

        /// <summary>
        /// Finds non-public instance fields of the owner's runtime type, but not the private fields
        /// of its base classes. A missing field makes GetField return null, and SetValue then
        /// throws a NullReferenceException.
        /// </summary>
        private static void Set(object owner, string field, object value) =>
            owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(owner, value);

        /// <summary>
        /// Each element gets new objects for its images, texts and slot.
        /// </summary>
        private static InventoryGroupWeaponElement WeaponElement() => new InventoryGroupWeaponElement
        {
            WeaponImage = new GameObject("Weapon").AddComponent<Image>(),
            NameText = new GameObject("Name").AddComponent<Text>(),
            BulletCountText = new GameObject("Bullets").AddComponent<Text>(),
            NoWeaponImage = new GameObject("NoWeapon").AddComponent<Image>(),
            WeaponRectTransform = new GameObject("Slot").AddComponent<RectTransform>()
        };
    }
}
