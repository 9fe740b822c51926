using GameCore.Lobby.Shop.Skins.Controllers;
using GameCore.Lobby.Shop.Skins.Interfaces;
using General.ResourceProviders;
using General.ResourceProviders.Interfaces;
using General.SkinsDataProvider.Controllers;
using General.SkinsDataProvider.Interfaces;
using PluginWrappers;
using Unity.API;
using Unity.API.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;
using Zenject;

namespace Game.Tests.Plugins
{
    // The shared services the plug-ins need, bound as the start binds them, then the plug-ins bootstrapper.
    internal class PluginsRig
    {
        public PluginsRig()
        {
            Engine.Reset();
            IronSource.RewardedVideoAvailable = false;
            Advertisement.ReadyPlacements.Clear();
            Advertisement.ShownAdResult = ShowResult.Skipped;
            YandexAppMetricaAndroid.ReportedEvents.Clear();

            Container = new DiContainer();
            Container.Bind<IUnityAPI>().FromInstance(new GameObject("Start").AddComponent<UnityAPI>());
            Container.Bind<IResourceProvider>().To<UnityResourceProvider>().AsSingle();
            var skinsDataProvider = new SkinsDataProvider(Container.Resolve<IResourceProvider>());
            skinsDataProvider.LoadData("Jsons/ShopSkins");
            Container.Bind<ISkinsDataProvider>().FromInstance(skinsDataProvider);
            Container.Bind<IShopSkinsStorage>().To<ShopSkinsStorage>().AsSingle();

            new PluginsBootstrapper(Container).Bind();
        }

        public DiContainer Container { get; }
    }
}
