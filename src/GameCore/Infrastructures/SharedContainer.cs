/*
 * Builds one DiContainer of app-wide services in the constructor, in an order where each step can
 * resolve what the earlier steps bound. It binds the data loader's result, configs and skins
 * loaded from JSON resources, the translator, a persistent PhotonServices object carrying the
 * network components, the plug-ins and the shop skins storage. Each Share call also records an
 * injection, and Inject replays these injections in order into a scene's container, binding there
 * the very instances that were resolved from Container.
 */
using System;
using System.Collections.Generic;
using GameCore.Enums;
using GameCore.Lobby.Shop.Skins.Controllers;
using GameCore.Lobby.Shop.Skins.Interfaces;
using GameCore.Shared;
using GameCore.Shared.Interfaces;
using General.ConfigsProvider.ConfigsProvider;
using General.ConfigsProvider.Interfaces;
using General.ResourceProviders;
using General.ResourceProviders.Interfaces;
using General.SceneNavigation.Interfaces;
using General.SkinsDataProvider.Controllers;
using General.SkinsDataProvider.Interfaces;
using General.TimeProvider;
using General.TimeProvider.Interfaces;
using Network.Interfaces;
using Network.PhotonCloud;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Analitica.Interface;
using PluginWrappers.Crashlytics.Interface;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.Localization.Controllers;
using PluginWrappers.Localization.Interfaces;
using Shared.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace GameCore.Infrastructures
{
    // The services every scene resolves but none binds. Each is bound once in Container and handed on to a scene's
    // container by Inject. Bind a service with Share<TContract, TConcrete>() or Share<TContract>(instance); a service
    // bound in Container elsewhere (the plug-ins bootstrapper) is handed on by Share<TContract>().
    public class SharedContainer
    {
        private const string ConfigsJsonPath = "Jsons/Configs";
        private const string SkinsJsonPath = "Jsons/ShopSkins";

        /// <summary>
        /// One entry per shared contract, in registration order; each entry binds that contract in
        /// the target container to the instance Container resolves.
        /// </summary>
        private readonly IList<Action<DiContainer>> _injections = new List<Action<DiContainer>>();

        public SharedContainer(IUnityAPI unityApi, ISceneNavigation<ESceneType> sceneNavigation)
        {
            // Must exist before the first Share call, because every overload binds into it.
            Container = new DiContainer();

            Share(unityApi);
            Share(sceneNavigation);
            Share<IResourceProvider, UnityResourceProvider>();
            Share<ITimeProvider, UnityTimeProvider>();
            Share<ISharedDataLoader, SharedDataLoader>();
            // Binds the loader's Load result under that method's return type; it is resolved and
            // loaded once, here, at construction.
            Share(Container.Resolve<ISharedDataLoader>().Load());
            Share<ISharedRestartGameDataController, SharedRestartGameDataController>();

            // Configs and skins are created and loaded here and then shared as instances, so
            // scenes receive providers that are already loaded.
            var configsProvider = new ConfigsProvider(Container.Resolve<IResourceProvider>());
            configsProvider.LoadData(ConfigsJsonPath);
            Share<IConfigsProvider>(configsProvider);

            var skinsDataProvider = new SkinsDataProvider(Container.Resolve<IResourceProvider>());
            skinsDataProvider.LoadData(SkinsJsonPath);
            Share<ISkinsDataProvider>(skinsDataProvider);

            Share<ITranslator, Translator>();
            // Resolving right after binding creates the single Translator and initializes it
            // before any scene can receive it.
            Container.Resolve<ITranslator>().Initialize();

            // Network services
            var photonObject = new GameObject("PhotonServices");
            // DontDestroyOnLoad keeps the network components alive across scene loads, as long as
            // Container can hand them out.
            Object.DontDestroyOnLoad(photonObject);
            photonObject.AddComponent<PhotonService>();
            photonObject.AddComponent<PhotonView>();
            // The joiner and creator are shared directly and are also set into the matchmaking
            // object, so scenes and matchmaking use the same components.
            var networkRoomJoiner = photonObject.AddComponent<PhotonRoomJoiner>();
            var networkRoomCreator = photonObject.AddComponent<PhotonRoomCreator>();
            var networkMatchmaking = new PhotonMatchmaking();
            networkMatchmaking.SetNetworkRoomJoiner(networkRoomJoiner);
            networkMatchmaking.SetNetworkRoomCreator(networkRoomCreator);
            Share<INetworkRoomJoiner>(networkRoomJoiner);
            Share<INetworkRoomCreator>(networkRoomCreator);
            Share<INetworkMatchmaking>(networkMatchmaking);
            // Components added to photonObject are shared as instances; the last two network
            // services are bound as types instead and built by Container on first resolve.
            Share<INetworkConnector>(photonObject.AddComponent<PhotonConnector>());
            Share<INetworkPingProvider<CloudRegionCode>>(photonObject.AddComponent<PhotonPingProvider>());
            Share<INetworkRoomsProvider>(photonObject.AddComponent<PhotonRoomsProvider>());
            Share<INetworkEventSystem>(photonObject.AddComponent<PhotonEventSystem>());
            Share<INetworkDiconnectObserver>(photonObject.AddComponent<PhotonDisconnectObserver>());
            Share<INetworkProperties>(photonObject.AddComponent<PhotonRoomProperties>());
            Share<INetworkPlayerCreatedProvider>(photonObject.AddComponent<PhotonPlayerCreatedProvider>());
            Share<INetworkRoomDataProvider, PhotonRoomDataProvider>();
            Share<INetworkObjectCreator, PhotonObjectCreator>();

            // Plug-in services
            Share<IAnalitycs>();
            // These contracts are bound by another party after this constructor, as EntryPoint's
            // PluginsBootstrapper does. That works because Share<TContract>() resolves only when
            // Inject runs, so Inject has to come after that binding.
            Share<ICrashlytics>();
            Share<IAds>();
            Share<IIAPController>();

            // Lobby services
            Share<IShopSkinsStorage, ShopSkinsStorage>();
            // Resolved and loaded now, so every scene receives a storage that has already loaded.
            Container.Resolve<IShopSkinsStorage>().Load();
        }

        public DiContainer Container { get; }

        /// <summary>
        /// Resolves each shared service from Container at call time, in registration order, and
        /// binds the result as an instance in the given container.
        /// </summary>
        public void Inject(DiContainer container)
        {
            foreach (var injection in _injections)
            {
                injection.Invoke(container);
            }
        }

        private void Share<TContract, TConcrete>() where TConcrete : TContract
        {
            // AsSingle makes Container build one instance on first resolve, and that same instance
            // is then handed to every scene.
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
            // Container.Resolve runs inside the lambda, so the lookup waits until Inject and every
            // scene gets the same resolved object.
            _injections.Add(container => container.Bind<TContract>().FromInstance(Container.Resolve<TContract>()));
        }
    }
}
