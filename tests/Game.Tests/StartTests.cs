/*
 * Runs the real start from the Login scene and the restart path through the Loading scene. The
 * first test ticks the engine until the Lobby scene is active, then checks the lobby connection,
 * the saved preferred region and nickname, and that logged exceptions reach the metrics error
 * reports. The second test uses RestartRig with restart data, expects the Game scene with a room
 * joined, the restart data consumed, and a loading bar that advanced.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Enums;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using Shared.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRunsLoginToTheLobbyConnectedToTheBestRegion()
        {
            // The static scene-navigation fields are cleared so that an earlier test cannot leave
            // a scene loading.
            RestartRig.ResetEngineAndNavigation();
            // EntryPoint on the Login scene is what builds the services and starts navigation, so
            // no rig is needed.
            SceneManager.RegisterScene("Login", typeof(EntryPoint), typeof(LoginMonoBehaviorStorage));
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));

            SceneManager.LoadScene("Login");
            // At most 300 frames at 30 per second; the assert below reports a hang as a wrong
            // scene.
            for (var frame = 0; frame < 300 && SceneManager.GetActiveScene().name != "Lobby"; frame++)
            {
                Engine.Tick(1f / 30f);
            }

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.True(PhotonNetwork.insideLobby);
            var sharedData = new SharedDataLoader().Load();
            // The region the start settled on is saved as the preferred region.
            Assert.Equal(CloudRegionCode.eu, sharedData.PreferredRegion);
            Assert.Equal(sharedData.PlayerNickname, PhotonNetwork.player.NickName);

            // Cleared so that only errors from the exception logged next are checked.
            YandexAppMetricaAndroid.ReportedErrors.Clear();
            Debug.LogException(new InvalidOperationException("crash in a frame"));
            Assert.Contains(YandexAppMetricaAndroid.ReportedErrors, error => error.Contains("crash in a frame"));
        }

        [Fact]
        public void RestartDataJoinsARoomAndLoadsTheGameThroughTheLoadingScene()
        {
            var rig = new RestartRig(EGameMode.Deathmatch, shared => new GameInfrastructure(shared));
            var progress = new List<float>();

            rig.Run(() => SceneManager.GetActiveScene().name == "Game", () =>
            {
                // Samples the loading bar's fill every frame while navigation is loading.
                var loading = UnityEngine.Object.FindObjectOfType<LoadingMonoBehaviorStorage>();
                if (loading != null && rig.Navigation.SceneIsLoading)
                {
                    progress.Add(loading.ProgressBarControllerView.GetComponentInChildren<Image>().fillAmount);
                }
            });

            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.True(PhotonNetwork.inRoom);
            // Restart data is consumed once the game has been reached.
            Assert.False(rig.Shared.Container.Resolve<ISharedRestartGameDataController>().HasData);
            // Needs at least two samples and a last fill above the first.
            Assert.True(progress.Count > 1 && progress[progress.Count - 1] > progress[0]);
        }
    }
}
