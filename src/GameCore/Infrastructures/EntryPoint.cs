/*
 * Game-wide bootstrap component that survives scene loads and drives whichever scene is current.
 * Start keeps a single instance, builds the shared services and plug-ins, gives each scene type a
 * lambda that builds its infrastructure, and loads Login. Each lambda passes its new
 * infrastructure through Use, which makes it current so the Unity callbacks can reach it. Update
 * ticks scene navigation and then the current infrastructure. Enable, disable and pause events go
 * to the infrastructure and to each plug-in that implements the matching listener interface.
 */
using System.Linq;
using GameCore.Enums;
using GameCore.Infrastructures.Interfaces;
using General.Interfaces;
using General.SceneNavigation;
using PluginWrappers;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Analitica.Interface;
using Unity.API;
using UnityEngine;

namespace GameCore.Infrastructures
{
    public class EntryPoint : MonoBehaviour
    {
        private SceneNavigation<ESceneType> _sceneNavigation;
        private IInfrastructure _currentInfrastructure;
        /// <summary>
        /// Starts empty so the OnEnable call Unity makes before Start finds no plug-ins to notify.
        /// </summary>
        private object[] _plugins = new object[0];

        private void Start()
        {
            // When another EntryPoint already exists, this one disables and destroys itself before
            // building anything.
            if (FindObjectsOfType<EntryPoint>().Length > 1)
            {
                enabled = false;
                Destroy(gameObject);
                return;
            }

            // Keeps this object, and the UnityAPI component added to it below, alive across scene
            // loads.
            DontDestroyOnLoad(gameObject);

            var unityApi = gameObject.AddComponent<UnityAPI>();
            _sceneNavigation = new SceneNavigation<ESceneType>(unityApi);
            var sharedContainer = new SharedContainer(unityApi, _sceneNavigation);
            new PluginsBootstrapper(sharedContainer.Container).Bind();
            // Only these two resolved plug-ins receive the enable, disable and pause calls, and
            // each gets only the calls for the listener interfaces it implements.
            _plugins = new object[] { sharedContainer.Container.Resolve<IAnalitycs>(), sharedContainer.Container.Resolve<IAds>() };
            // Called by hand because Unity's own OnEnable ran before Start, when _plugins was
            // still empty.
            OnEnable();
            Debug.Log("EntryPoint: shared services built");

            // When one of these lambdas runs, Use makes its new infrastructure current before
            // returning it. Game and PolygonGame both build a GameInfrastructure.
            _sceneNavigation.SetLoadingScene(ESceneType.Loading, new Scene(() => Use(new LoadingInfrastructure(sharedContainer))));
            _sceneNavigation.AddScene(ESceneType.Login, new Scene(() => Use(new LoginInfrastructure(sharedContainer))));
            _sceneNavigation.AddScene(ESceneType.Lobby, new Scene(() => Use(new LobbyInfrastructure(sharedContainer))));
            _sceneNavigation.AddScene(ESceneType.Game, new Scene(() => Use(new GameInfrastructure(sharedContainer))));
            _sceneNavigation.AddScene(ESceneType.PolygonGame, new Scene(() => Use(new GameInfrastructure(sharedContainer))));

            _sceneNavigation.LoadScene(ESceneType.Login);
        }

        private IInfrastructure Use(IInfrastructure infrastructure)
        {
            _currentInfrastructure = infrastructure;
            return infrastructure;
        }

        private void Update()
        {
            _sceneNavigation.CustomUpdate(Time.deltaTime);
            // The current infrastructure stays null until a scene lambda has run, hence the
            // null-conditional call.
            _currentInfrastructure?.CustomUpdate(Time.deltaTime);
        }

        private void OnEnable()
        {
            _currentInfrastructure?.OnEnable();

            foreach (var plugin in _plugins.OfType<IEnableListener>())
            {
                plugin.OnEnable();
            }
        }

        private void OnDisable()
        {
            _currentInfrastructure?.OnDisable();

            foreach (var plugin in _plugins.OfType<IDisableListener>())
            {
                plugin.OnDisable();
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            _currentInfrastructure?.ApplicationPause(pauseStatus);

            foreach (var plugin in _plugins.OfType<IApplicationPauseListener>())
            {
                plugin.ApplicationPause(pauseStatus);
            }
        }

        private void OnApplicationQuit()
        {
            // Only the current infrastructure is told about quitting; plug-ins get no quit call.
            _currentInfrastructure?.OnApplicationQuit();
        }
    }
}
