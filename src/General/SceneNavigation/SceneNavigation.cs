/*
 * Switches between Unity scenes named after TSceneType values and builds each scene's
 * infrastructure once the scene has loaded. A synchronous load disposes the current
 * infrastructure, frees memory, loads the target and builds its infrastructure in the sceneLoaded
 * callback. An asynchronous load first shows the registered loading scene. A coroutine then loads
 * the target in the background, activates it, disposes the loading scene's infrastructure and
 * builds the target's. Loading state lives in static fields shared by every instance with the same
 * TSceneType, and a second load while one is pending throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using General.Interfaces;
using General.SceneNavigation.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace General.SceneNavigation
{
    public class SceneNavigation<TSceneType> : ISceneNavigation<TSceneType>, IUpdatable where TSceneType : struct
    {
        /// <summary>
        /// Each key's ToString must equal a Unity scene name, because loads pass that string to
        /// SceneManager.
        /// </summary>
        private readonly IDictionary<TSceneType, IScene> _scenes;
        private readonly IUnityAPI _unityApi;
        private AsyncOperation _asyncOperation;

        /// <summary>
        /// These static fields outlive any one instance. A non-null _currentLoadingScene marks a
        /// pending load.
        /// </summary>
        private static TSceneType _currentLoadingSceneName;
        private static IScene _currentLoadingScene;
        private static IScene _currentLoadedScene;

        /// <summary>
        /// The loading screen shown during LoadSceneAsync; it must be set before that call.
        /// </summary>
        private static TSceneType _loadingSceneName;
        private static IScene _loadingScene;
        
        public SceneNavigation(IUnityAPI unityApi)
        {
            _scenes = new Dictionary<TSceneType, IScene>();
            _unityApi = unityApi;
            SceneIsLoading = false;
        }

        public bool SceneIsLoading { get; private set; }

        public float SceneLoadingProgress { get; private set; }
        
        public void AddScene(TSceneType sceneType, IScene scene)
        {
            // Each scene type can be registered only once.
            if (_scenes.ContainsKey(sceneType))
            {
                throw new Exception($"Error. Scene, for sceneType: {sceneType} - exist");
            }

            Debug.Log($"SceneNavigation: added scene - {sceneType}");
            
            _scenes[sceneType] = scene;
        }

        public void SetLoadingScene(TSceneType sceneType, IScene loadingScene)
        {
            _loadingSceneName = sceneType;
            _loadingScene = loadingScene;
        }

        public void LoadScene(TSceneType sceneType)
        {
            if (!_scenes.ContainsKey(sceneType))
            {
                throw new Exception($"Error. Scene, for sceneType: {sceneType} - not exist");
            }
            
            // When the requested scene is already active, as with the starting scene, its
            // infrastructure is built only if no scene has been recorded as loaded; otherwise the
            // call does nothing.
            if (SceneManager.GetActiveScene().name == sceneType.ToString())
            {
                if ( _currentLoadedScene == null)
                {
                    _currentLoadedScene = _scenes[sceneType];
                    _currentLoadedScene.CreateInfrastucture();
                    _currentLoadedScene.Infrastructure.Initialization();
                    SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
                }
                
                return;
            }
            
            // Loads are not queued: a request made while another load is pending throws.
            if (_currentLoadingScene != null)
            {
                throw new Exception($"Error. Current loading scene: {_currentLoadingSceneName}. Skip this load");
            }
            
            _currentLoadingSceneName = sceneType;
            _currentLoadingScene = _scenes[_currentLoadingSceneName];

            // The old infrastructure is disposed before its scene unloads. Garbage collection and
            // unused asset unloading then free what it held.
            _currentLoadedScene?.Infrastructure.Dispose();
            
            GC.Collect();
            Resources.UnloadUnusedAssets();
            
            // The handler is subscribed before LoadScene so that it catches the sceneLoaded event
            // for the new scene.
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
            SceneManager.LoadScene(_currentLoadingSceneName.ToString());
        }

        public void LoadSceneAsync(TSceneType sceneType)
        {
            // Progress is reset before validation, so it reads 0 even when this call throws.
            SceneLoadingProgress = 0f;
            
            if (!_scenes.ContainsKey(sceneType))
            {
                throw new Exception($"Error. Scene, for sceneType: {sceneType} - not exist");
            }
            
            if (_currentLoadingScene != null)
            {
                throw new Exception($"Error. Current loading scene: {_currentLoadingSceneName}. Skip this load");
            }
            
            _currentLoadingSceneName = sceneType;
            _currentLoadingScene = _scenes[_currentLoadingSceneName];

            _currentLoadedScene?.Infrastructure.Dispose();
            
            GC.Collect();
            Resources.UnloadUnusedAssets();
            
            SceneManager.sceneLoaded += SceneManagerOnSceneLoadedAsync;
            // This loads the loading scene, not the target; the coroutine loads the target later.
            SceneManager.LoadScene(_loadingSceneName.ToString());
        }
        
        private void SceneManagerOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
        {
            // The name check ignores sceneLoaded events for other scenes, and the handler stays
            // subscribed until the target arrives.
            if (_currentLoadingScene != null && scene.name == _currentLoadingSceneName.ToString())
            {
                _currentLoadingScene.CreateInfrastucture();
                _currentLoadingScene.Infrastructure.Initialization();
                _currentLoadedScene = _scenes[_currentLoadingSceneName];
                _currentLoadingScene = null;
                SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
            }
        }
        
        private void SceneManagerOnSceneLoadedAsync(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
        {
            // SceneIsLoading keeps the coroutine from starting twice and stays true until the
            // coroutine ends.
            if (!SceneIsLoading)
            {
                SceneIsLoading = true;
                _loadingScene.CreateInfrastucture();
                _loadingScene.Infrastructure.Initialization();
                SceneManager.sceneLoaded -= SceneManagerOnSceneLoadedAsync;
                
                _unityApi.StartCoroutineDelegate.Invoke(LoadSceneAsyncCoroutine(_currentLoadingSceneName));
            }
        }

        private IEnumerator LoadSceneAsyncCoroutine(TSceneType sceneType)
        {
            yield return new WaitForSeconds(0.1f);
            // Activation is held back, so Unity's progress stops at 0.9 until it is allowed; the
            // loop waits for that point.
            _asyncOperation = SceneManager.LoadSceneAsync(_currentLoadingSceneName.ToString());
            _asyncOperation.allowSceneActivation = false;
            
            while (_asyncOperation.progress < 0.9f)
            {
                yield return null;
            }

            // Allowing activation lets the load complete and makes the target the active scene.
            _asyncOperation.allowSceneActivation = true;
            
            while (_asyncOperation.isDone == false)
            {
                yield return null;
            }

            // The loading scene's infrastructure is disposed only after the target is active.
            _loadingScene.Infrastructure.Dispose();

            // StopLoadScene clears _currentLoadingScene; in that case the target's infrastructure
            // is never built.
            if (_currentLoadingScene == null)
            {
                _asyncOperation = null;
                SceneIsLoading = false;
                yield break;
            }

            _currentLoadingScene.CreateInfrastucture();
            _currentLoadingScene.Infrastructure.Initialization();
            _currentLoadedScene = _scenes[_currentLoadingSceneName];
            _currentLoadingScene = null;
            _asyncOperation = null;
            SceneIsLoading = false;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_asyncOperation != null)
            {
                // Rescales Unity's 0 to 0.9 loading range to 0 to 1; for example, progress 0.45
                // reads as 0.5.
                SceneLoadingProgress = _asyncOperation.progress / 0.9f;
            }
        }

        public void StopLoadScene()
        {
            // Clears the pending target and disposes the loaded scene's infrastructure. A Unity
            // load already under way continues; only the infrastructure build that would follow it
            // is skipped.
            _currentLoadingScene = null;
            _currentLoadedScene?.Infrastructure.Dispose();
            GC.Collect();
            
        }
    }
}
