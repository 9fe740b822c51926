/*
 * Tests generic scene navigation over a scene enum that only these tests use. Scenes that were
 * never added are refused, and a second load during a load is refused. A scene's infrastructure is
 * created and initialized only once the load completes on a tick.
 */
using System;
using GameCore.Infrastructures;
using General.SceneNavigation;
using Unity.API;
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = General.SceneNavigation.Scene;
using Xunit;

namespace Game.Tests.Core
{
    public class SceneNavigationTests
    {
        // Scene types of these tests only: SceneNavigation keeps its loading state per scene type.
        private enum ETestScene
        {
            Menu,
            Arena,
            Unknown
        }

        /// <summary>
        /// Records whether the navigation called Initialization on the infrastructure that a
        /// scene's factory created.
        /// </summary>
        private class TestInfrastructure : BaseInfrastructure
        {
            public TestInfrastructure(UnityAPI unityApi) : base(unityApi)
            {
            }

            public bool Initialized { get; private set; }

            public override void Initialization()
            {
                Initialized = true;
            }
        }

        [Fact]
        public void UnknownSceneIsRefused()
        {
            Engine.Reset();
            var sceneNavigation = new SceneNavigation<ETestScene>(new GameObject().AddComponent<UnityAPI>());

            // Assert.Throws matches the exact type, so both the synchronous and the asynchronous
            // call must throw a plain Exception, not a subclass.
            Assert.Throws<Exception>(() => sceneNavigation.LoadScene(ETestScene.Unknown));
            Assert.Throws<Exception>(() => sceneNavigation.LoadSceneAsync(ETestScene.Unknown));
        }

        [Fact]
        public void SecondLoadWhileOneIsLoadingIsRefusedThenSceneStartsItsInfrastructure()
        {
            Engine.Reset();
            // The names come from nameof so that they equal the enum member names; the active
            // scene's name is compared with them below.
            SceneManager.RegisterScene(nameof(ETestScene.Menu));
            SceneManager.RegisterScene(nameof(ETestScene.Arena));
            var unityApi = new GameObject().AddComponent<UnityAPI>();
            var sceneNavigation = new SceneNavigation<ETestScene>(unityApi);
            TestInfrastructure menu = null;
            // The factory stores the infrastructure it makes, so a null menu after LoadScene shows
            // that nothing was created before the tick.
            sceneNavigation.AddScene(ETestScene.Menu, new Scene(() => menu = new TestInfrastructure(unityApi)));
            sceneNavigation.AddScene(ETestScene.Arena, new Scene(() => new TestInfrastructure(unityApi)));

            sceneNavigation.LoadScene(ETestScene.Menu);

            Assert.Throws<Exception>(() => sceneNavigation.LoadScene(ETestScene.Arena));
            Assert.Null(menu);
            Engine.Tick(0.1f);
            Assert.Equal(nameof(ETestScene.Menu), SceneManager.GetActiveScene().name);
            Assert.True(menu.Initialized);
        }
    }
}
