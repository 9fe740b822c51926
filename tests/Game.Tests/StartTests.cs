using System;
using System.Collections.Generic;
using System.Reflection;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared;
using GameCore.Shared.Data;
using General.SceneNavigation;
using PluginWrappers;
using Shared.Interfaces;
using Unity.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Scene = General.SceneNavigation.Scene;

namespace Game.Tests
{
    public class StartTests
    {
        // SceneNavigation keeps the loading and loaded scene in static fields, as the game does across its scenes.
        private static void ResetEngineAndNavigation()
        {
            Engine.Reset();
            foreach (var field in typeof(SceneNavigation<ESceneType>).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (!field.FieldType.IsValueType)
                {
                    field.SetValue(null, null);
                }
            }
        }

        private static void RegisterScenes(params Type[] loginRoots)
        {
            SceneManager.RegisterScene("Login", loginRoots);
            SceneManager.RegisterScene("Loading", typeof(LoadingMonoBehaviorStorage));
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));
            SceneManager.RegisterScene("Game", typeof(GameMonoBehaviorStorage));
        }

        private static void RunUntil(Func<bool> done, Action eachFrame = null)
        {
            for (var frame = 0; frame < 300 && !done(); frame++)
            {
                Engine.Tick(1f / 30f);
                eachFrame?.Invoke();
            }
        }

        [Fact]
        public void StartRunsLoginToTheLobbyConnectedToTheBestRegion()
        {
            ResetEngineAndNavigation();
            RegisterScenes(typeof(EntryPoint), typeof(LoginMonoBehaviorStorage));

            SceneManager.LoadScene("Login");
            RunUntil(() => SceneManager.GetActiveScene().name == "Lobby");

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.True(PhotonNetwork.insideLobby);
            var sharedData = new SharedDataLoader().Load();
            Assert.Equal(CloudRegionCode.eu, sharedData.PreferredRegion);
            Assert.Equal(sharedData.PlayerNickname, PhotonNetwork.player.NickName);

            YandexAppMetricaAndroid.ReportedErrors.Clear();
            Debug.LogException(new InvalidOperationException("crash in a frame"));
            Assert.Contains(YandexAppMetricaAndroid.ReportedErrors, error => error.Contains("crash in a frame"));
        }

        [Fact]
        public void RestartDataJoinsARoomAndLoadsTheGameThroughTheLoadingScene()
        {
            ResetEngineAndNavigation();
            RegisterScenes(typeof(LoginMonoBehaviorStorage));
            SceneManager.LoadScene("Login");
            Engine.Tick(1f / 30f);

            var unityApi = new GameObject().AddComponent<UnityAPI>();
            var sceneNavigation = new SceneNavigation<ESceneType>(unityApi);
            var sharedContainer = new SharedContainer(unityApi, sceneNavigation);
            new PluginsBootstrapper(sharedContainer.Container).Bind();
            sharedContainer.Container.Resolve<ISharedRestartGameDataController>()
                .SetData(new SharedRestartGameData("Map01", EGameMode.Deathmatch));
            BaseInfrastructure current = null;
            sceneNavigation.SetLoadingScene(ESceneType.Loading, new Scene(() => current = new LoadingInfrastructure(sharedContainer)));
            sceneNavigation.AddScene(ESceneType.Login, new Scene(() => current = new LoginInfrastructure(sharedContainer)));
            sceneNavigation.AddScene(ESceneType.Game, new Scene(() => current = new GameInfrastructure(sharedContainer)));
            UnityEngine.Object.DontDestroyOnLoad(unityApi.gameObject);

            var progress = new List<float>();
            sceneNavigation.LoadScene(ESceneType.Login);
            RunUntil(() => SceneManager.GetActiveScene().name == "Game", () =>
            {
                sceneNavigation.CustomUpdate(1f / 30f);
                current?.CustomUpdate(1f / 30f);
                var loading = UnityEngine.Object.FindObjectOfType<LoadingMonoBehaviorStorage>();
                if (loading != null && sceneNavigation.SceneIsLoading)
                {
                    progress.Add(loading.ProgressBarControllerView.GetComponentInChildren<Image>().fillAmount);
                }
            });

            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.True(PhotonNetwork.inRoom);
            Assert.False(sharedContainer.Container.Resolve<ISharedRestartGameDataController>().HasData);
            Assert.True(progress.Count > 1 && progress[progress.Count - 1] > progress[0]);
        }
    }
}
