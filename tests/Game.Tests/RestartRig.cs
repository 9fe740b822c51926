using System;
using System.Reflection;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using GameCore.Shared.Data;
using General.SceneNavigation;
using PluginWrappers;
using Shared.Interfaces;
using Unity.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = General.SceneNavigation.Scene;

namespace Game.Tests
{
    // The start's joins after a finished match with "play again": the shared services with the plug-ins, the restart
    // data, and the Login, Loading, Lobby, Game and PolygonGame scenes on the scene navigation, the Login scene open.
    internal class RestartRig
    {
        /// <summary>
        /// Infrastructure of the scene the navigation built last; each Scene factory replaces it.
        /// </summary>
        private BaseInfrastructure _current;

        public RestartRig(EGameMode gameMode, Func<SharedContainer, BaseInfrastructure> createGame)
        {
            ResetEngineAndNavigation();
            SceneManager.RegisterScene("Login", typeof(LoginMonoBehaviorStorage));
            SceneManager.RegisterScene("Loading", typeof(LoadingMonoBehaviorStorage));
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));
            SceneManager.RegisterScene("Game", typeof(GameMonoBehaviorStorage));
            SceneManager.RegisterScene("PolygonGame", typeof(GameMonoBehaviorStorage));
            // Login is loaded and one frame run before the services exist, so the start finds
            // itself inside Login.
            SceneManager.LoadScene("Login");
            Engine.Tick(1f / 30f);

            var unityApi = new GameObject().AddComponent<UnityAPI>();
            // Kept across scene loads so the navigation's UnityAPI survives leaving Login.
            UnityEngine.Object.DontDestroyOnLoad(unityApi.gameObject);
            Navigation = new SceneNavigation<ESceneType>(unityApi);
            Shared = new SharedContainer(unityApi, Navigation);
            new PluginsBootstrapper(Shared.Container).Bind();
            // With restart data, the start goes on to join a Map01 room in the given mode instead
            // of stopping at the lobby.
            Shared.Container.Resolve<ISharedRestartGameDataController>().SetData(new SharedRestartGameData("Map01", gameMode));
            Navigation.SetLoadingScene(ESceneType.Loading, new Scene(() => _current = new LoadingInfrastructure(Shared)));
            Navigation.AddScene(ESceneType.Login, new Scene(() => _current = new LoginInfrastructure(Shared)));
            Navigation.AddScene(ESceneType.Lobby, new Scene(() => _current = new LobbyInfrastructure(Shared)));
            // Game and PolygonGame both build the infrastructure the test passes in.
            Navigation.AddScene(ESceneType.Game, new Scene(() => _current = createGame(Shared)));
            Navigation.AddScene(ESceneType.PolygonGame, new Scene(() => _current = createGame(Shared)));
        }

        public SceneNavigation<ESceneType> Navigation { get; }
        public SharedContainer Shared { get; }

        // SceneNavigation keeps the loading and loaded scene in static fields, as the game does across its scenes.
        public static void ResetEngineAndNavigation()
        {
            Engine.Reset();
            // Only reference-typed statics are set to null; value-typed ones keep their values.
            foreach (var field in typeof(SceneNavigation<ESceneType>).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (!field.FieldType.IsValueType)
                {
                    field.SetValue(null, null);
                }
            }
        }

        // Loads Login, then runs frames.
        public void Run(Func<bool> done, Action eachFrame = null)
        {
            Navigation.LoadScene(ESceneType.Login);
            Frames(done, eachFrame);
        }

        // Runs at most 300 frames of the given length as the start does: the engine, the scene navigation and the current scene.
        public void Frames(Func<bool> done, Action eachFrame = null, float deltaTime = 1f / 30f)
        {
            // Stops after 300 frames even if done never holds, so a stuck flow fails on its
            // assertions instead of hanging.
            for (var frame = 0; frame < 300 && !done(); frame++)
            {
                Engine.Tick(deltaTime);
                // Same order as the start: engine, navigation, then the current scene; eachFrame
                // sees the state at the end of the frame.
                Navigation.CustomUpdate(deltaTime);
                _current?.CustomUpdate(deltaTime);
                eachFrame?.Invoke();
            }
        }
    }
}
