using System.Collections.Generic;
using System.Linq;
using Game.Tests.Lobby;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Game.Tests.Game
{
    // A room joined on restart data (LoginInfrastructure, the Photon stand-in), the Game scene loaded through Loading, and
    // GameInfrastructure run on it with the scene content a real Game scene holds: the HUD tree the UI layout data names
    // and spawn points under the spawn-point parents. The weapon prefabs' hands are blank children without a
    // SkinnedMeshRenderer, so the round stops where the first weapon is put into the player's hands.
    public class GameSceneTests
    {
        private readonly List<string> _exceptions = new List<string>();
        private readonly List<Vector3> _landingPoints = new List<Vector3>();
        private DiContainer _game;

        [Fact]
        public void DeathmatchBuildsThePlayerWithItsFirstStartWeaponThenStopsAtTheWeaponPrefabsBlankHands()
        {
            SharedData sharedData = PlayRound(EGameMode.Deathmatch);

            Assert.Equal(EGameMode.Deathmatch, _game.Resolve<IGameRoundController>().GetCurrentGameMode());
            var player = (IPlayer)_game.Resolve<ICharactersStorage>().GetLocalCharacter();
            Assert.Equal(sharedData.PlayerNickname, player.Nickname);
            Assert.Equal("AK47", player.Inventory.Weapons.GetContainsItems().Single().Name);
            Assert.Equal(new Vector2(200, 200), ((RectTransform)GameObject.Find("MoveStick").transform).anchoredPosition);
            Assert.Contains("LocalWeaponView.SetHandsMaterial", Assert.Single(_exceptions));
        }

        [Fact]
        public void SurvivalSpawnsTheBotsInTheLandingAreaThenStopsAtTheDefaultWeaponsBlankHands()
        {
            PlayRound(EGameMode.Survival);

            Assert.Equal(EGameMode.Survival, _game.Resolve<IGameRoundController>().GetCurrentGameMode());
            var bots = _game.Resolve<ICharactersStorage>().GetCharacters().Where(c => !(c is IPlayer)).ToList();
            Assert.Equal(19, bots.Count);
            Assert.All(bots, bot => Assert.Contains(bot.Model.Position, _landingPoints));
            Assert.Contains("LocalWeaponDefaultView.SetHandsMaterial", Assert.Single(_exceptions));
        }

        private SharedData PlayRound(EGameMode gameMode)
        {
            var rig = new RestartRig(gameMode, shared =>
            {
                AddGameSceneContent();
                var game = new GameInfrastructure(shared);
                _game = LobbyRig.Get<DiContainer>(game, "_container");
                return game;
            });
            var sharedData = rig.Shared.Container.Resolve<SharedData>();
            sharedData.SkinName = "Soldier"; // the default skin, as the Lobby's shop selects it

            Application.logMessageReceived += OnLog;
            rig.Run(() => false);
            Application.logMessageReceived -= OnLog;
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            return sharedData;
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                _exceptions.Add(stackTrace);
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

            var storage = UnityEngine.Object.FindObjectOfType<GameMonoBehaviorStorage>();
            var views = new MonoBehaviour[] { storage.SpawnPointProviderLandingAreaView, storage.SpawnPointProviderPlayerView,
                storage.SpawnPointProviderDropItemView, storage.SpawnPointProviderAirplaneView, storage.SpawnPointProviderWalkingCameraView };
            for (var v = 0; v < views.Length; v++)
            {
                for (var i = 0; i < 3; i++)
                {
                    var point = new GameObject("SpawnPoint" + i).transform;
                    point.SetParent(LobbyRig.Get<Transform>(views[v], "_spawnPointsParent"));
                    point.position = new Vector3(10 + 100 * i, v, 50);
                    if (v == 0)
                    {
                        _landingPoints.Add(point.position);
                    }
                }
            }
        }
    }
}
