using System;
using System.Collections.Generic;
using GameCore.Enums;
using GameCore.Shared;
using GameCore.Shared.Interfaces;
using General.ConfigsProvider.Interfaces;
using General.ResourceProviders;
using General.ResourceProviders.Interfaces;
using General.SceneNavigation.Interfaces;
using General.SkinsDataProvider.Controllers;
using General.SkinsDataProvider.Interfaces;
using General.TimeProvider;
using General.TimeProvider.Interfaces;
using PluginWrappers.Localization.Controllers;
using PluginWrappers.Localization.Interfaces;
using Shared.Interfaces;
using Unity.API.Interfaces;
using Zenject;

namespace GameCore.Infrastructures
{
    // The services every scene resolves but none binds. Each is bound once in Container and handed on to a scene's
    // container by Inject. Bind a service with Share<TContract, TConcrete>() or Share<TContract>(instance); a service
    // bound in Container elsewhere (the plug-ins bootstrapper) is handed on by Share<TContract>().
    public class SharedContainer
    {
        private const string ConfigsJsonPath = "Jsons/Configs";
        private const string SkinsJsonPath = "Jsons/ShopSkins";

        private readonly IList<Action<DiContainer>> _injections = new List<Action<DiContainer>>();

        public SharedContainer(IUnityAPI unityApi, ISceneNavigation<ESceneType> sceneNavigation)
        {
            Container = new DiContainer();

            Share(unityApi);
            Share(sceneNavigation);
            Share<IResourceProvider, UnityResourceProvider>();
            Share<ITimeProvider, UnityTimeProvider>();
            Share<ISharedDataLoader, SharedDataLoader>();
            Share(Container.Resolve<ISharedDataLoader>().Load());
            Share<ISharedRestartGameDataController, SharedRestartGameDataController>();

            var configsProvider = new General.ConfigsProvider.ConfigsProvider.ConfigsProvider(Container.Resolve<IResourceProvider>());
            configsProvider.LoadData(ConfigsJsonPath);
            Share<IConfigsProvider>(configsProvider);

            var skinsDataProvider = new SkinsDataProvider(Container.Resolve<IResourceProvider>());
            skinsDataProvider.LoadData(SkinsJsonPath);
            Share<ISkinsDataProvider>(skinsDataProvider);

            Share<ITranslator, Translator>();
            Container.Resolve<ITranslator>().Initialize();

            // Network services
            var photonObject = new UnityEngine.GameObject("PhotonServices");
            UnityEngine.Object.DontDestroyOnLoad(photonObject);
            photonObject.AddComponent<Network.PhotonCloud.PhotonService>();
            photonObject.AddComponent<PhotonView>();
            var networkRoomJoiner = photonObject.AddComponent<Network.PhotonCloud.PhotonRoomJoiner>();
            var networkRoomCreator = photonObject.AddComponent<Network.PhotonCloud.PhotonRoomCreator>();
            var networkMatchmaking = new Network.PhotonCloud.PhotonMatchmaking();
            networkMatchmaking.SetNetworkRoomJoiner(networkRoomJoiner);
            networkMatchmaking.SetNetworkRoomCreator(networkRoomCreator);
            Share<Network.Interfaces.INetworkRoomJoiner>(networkRoomJoiner);
            Share<Network.Interfaces.INetworkRoomCreator>(networkRoomCreator);
            Share<Network.Interfaces.INetworkMatchmaking>(networkMatchmaking);
            Share<Network.Interfaces.INetworkConnector>(photonObject.AddComponent<Network.PhotonCloud.PhotonConnector>());
            Share<Network.Interfaces.INetworkPingProvider<CloudRegionCode>>(photonObject.AddComponent<Network.PhotonCloud.PhotonPingProvider>());
            Share<Network.Interfaces.INetworkRoomsProvider>(photonObject.AddComponent<Network.PhotonCloud.PhotonRoomsProvider>());
            Share<Network.Interfaces.INetworkEventSystem>(photonObject.AddComponent<Network.PhotonCloud.PhotonEventSystem>());
            Share<Network.Interfaces.INetworkDiconnectObserver>(photonObject.AddComponent<Network.PhotonCloud.PhotonDisconnectObserver>());
            Share<Network.Interfaces.INetworkProperties>(photonObject.AddComponent<Network.PhotonCloud.PhotonRoomProperties>());
            Share<Network.Interfaces.INetworkPlayerCreatedProvider>(photonObject.AddComponent<Network.PhotonCloud.PhotonPlayerCreatedProvider>());
            Share<Network.Interfaces.INetworkRoomDataProvider, Network.PhotonCloud.PhotonRoomDataProvider>();
            Share<Network.Interfaces.INetworkObjectCreator, Network.PhotonCloud.PhotonObjectCreator>();

            // Plug-in services
            Share<PluginWrappers.Analitica.Interface.IAnalitycs>();
            Share<PluginWrappers.Crashlytics.Interface.ICrashlytics>();
            Share<PluginWrappers.Advertisings.Interfaces.IAds>();
            Share<PluginWrappers.IAPs.Interface.IIAPController>();

            // Lobby services
            Share<GameCore.Lobby.Shop.Skins.Interfaces.IShopSkinsStorage, GameCore.Lobby.Shop.Skins.Controllers.ShopSkinsStorage>();
            Container.Resolve<GameCore.Lobby.Shop.Skins.Interfaces.IShopSkinsStorage>().Load();

            // Game services
        }

        public DiContainer Container { get; }

        public void Inject(DiContainer container)
        {
            foreach (var injection in _injections)
            {
                injection.Invoke(container);
            }
        }

        private void Share<TContract, TConcrete>() where TConcrete : TContract
        {
            Container.Bind<TContract>().To<TConcrete>().AsSingle();
            Share<TContract>();
        }

        private void Share<TContract>(TContract instance)
        {
            Container.Bind<TContract>().FromInstance(instance);
            Share<TContract>();
        }

        private void Share<TContract>()
        {
            _injections.Add(container => container.Bind<TContract>().FromInstance(Container.Resolve<TContract>()));
        }
    }
}
