/*
 * Builds the Lobby scene with its services for the lobby tests and gives them helpers: stepping
 * frames, waiting for the lobby connection, checking recorded scene loads, and reading private
 * view fields by reflection to click buttons and read texts.
 */
using System;
using System.Reflection;
using Game.Tests.Game;
using GameCore.Enums;
using GameCore.Infrastructures;
using GameCore.Infrastructures.MonoBehaviorStorages;
using General.SceneNavigation.Interfaces;
using PluginWrappers;
using Unity.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Game.Tests.Lobby
{
    // The Lobby scene as the start hands it on: the scene's storage with blank views, the shared services with the
    // plug-ins, then LobbyInfrastructure; scene loads are recorded (the Loading and Game scenes are not under test).
    internal class LobbyRig
    {
        public LobbyRig(Action seed = null)
        {
            Engine.Reset();
            // Rewarded video is reported as unavailable for every rig.
            IronSource.RewardedVideoAvailable = false;
            // The seed runs before the scene loads, so anything it puts into PlayerPrefs is there
            // when the services read it.
            seed?.Invoke();
            SceneManager.RegisterScene("Lobby", typeof(LobbyMonoBehaviourStorage));
            SceneManager.LoadScene("Lobby");
            Engine.Tick(0.1f);
            // Navigation calls are recorded rather than loading scenes, and Loaded reads them
            // back.
            var navigation = Fake.Of<ISceneNavigation<ESceneType>>(out Fake fake);
            Navigation = fake;
            Shared = new SharedContainer(new GameObject("Start").AddComponent<UnityAPI>(), navigation);
            // The plug-ins are bound into the shared container before LobbyInfrastructure is built
            // over it.
            new PluginsBootstrapper(Shared.Container).Bind();
            Infrastructure = new LobbyInfrastructure(Shared);
            Infrastructure.Initialization();
            Storage = UnityEngine.Object.FindObjectOfType<LobbyMonoBehaviourStorage>();
        }

        public Fake Navigation { get; }
        public SharedContainer Shared { get; }
        public LobbyInfrastructure Infrastructure { get; }
        public LobbyMonoBehaviourStorage Storage { get; }

        /// <summary>
        /// Resolves from the infrastructure's private _container, not from the shared one.
        /// </summary>
        public T Resolve<T>() => Get<DiContainer>(Infrastructure, "_container").Resolve<T>();

        /// <summary>
        /// Each frame updates the infrastructure and then ticks the engine, both by 0.1.
        /// </summary>
        public void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Infrastructure.CustomUpdate(0.1f);
                Engine.Tick(0.1f);
            }
        }

        public void Connect()
        {
            // Waits at most 60 frames for PhotonNetwork.insideLobby, then fails with the message
            // if still outside.
            for (var i = 0; i < 60 && !PhotonNetwork.insideLobby; i++)
            {
                Frames(1);
            }
            Xunit.Assert.True(PhotonNetwork.insideLobby, "connected to the lobby");
        }

        public bool Loaded(ESceneType scene, string how = "LoadSceneAsync")
        {
            // how names the navigation method: LoadSceneAsync by default, LoadScene for a direct
            // load.
            return Navigation.CallsTo(how).Exists(args => (ESceneType)args[0] == scene);
        }

        public static T Get<T>(object owner, string field)
        {
            // GetField with NonPublic does not find private fields declared on base classes, so
            // each type up the chain is searched; the first match wins, and a cast to the wrong T
            // throws.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    return (T)info.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static void Click(object view, string button) => Get<Button>(view, button).onClick.Invoke();

        public static string Text(object view, string text) => Get<Text>(view, text).text;

        /// <summary>
        /// A view counts as shown when its _canvasGroup blocks raycasts.
        /// </summary>
        public static bool Shown(object view) => Get<CanvasGroup>(view, "_canvasGroup").blocksRaycasts;
    }
}
