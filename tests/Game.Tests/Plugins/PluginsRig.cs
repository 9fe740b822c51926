/*
 * Builds the shared services the way the start does, then binds the plug-in wrappers into the same
 * Zenject container for plug-in tests to resolve.
 */
using Game.Tests.Game;
using GameCore.Enums;
using GameCore.Infrastructures;
using General.SceneNavigation.Interfaces;
using PluginWrappers;
using Unity.API;
using UnityEngine;
using Zenject;

namespace Game.Tests.Plugins
{
    // The shared services as the start builds them, then the plug-ins bootstrapper.
    internal class PluginsRig
    {
        public PluginsRig()
        {
            Engine.Reset();
            IronSource.RewardedVideoAvailable = false;
            YandexAppMetricaAndroid.ReportedEvents.Clear();

            Container = new SharedContainer(new GameObject("Start").AddComponent<UnityAPI>(), Fake.Of<ISceneNavigation<ESceneType>>()).Container;
            // Bound after SharedContainer exists, because the bootstrapper adds its bindings to
            // that container.
            new PluginsBootstrapper(Container).Bind();
        }

        public DiContainer Container { get; }
    }
}
