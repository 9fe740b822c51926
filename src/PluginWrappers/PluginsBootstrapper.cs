/*
 * Creates the app's analytics, crash reporting, ad and in-app purchase wrappers and registers them
 * in a Zenject container. Bind makes one GameObject that outlives scene loads and passes it to the
 * crash reporter and the ad wrapper; each of these wrappers is initialized before its instance is
 * bound, so anything resolving it gets a started object. The purchase types are bound as singles,
 * then resolved in order: the SKU provider loads its JSON first, because the IAP controller is
 * initialized with the SKUs that load yields. IUnityAPI must already be bound, as the ad setup
 * resolves it.
 */
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Advertisings.IronSourceSDK;
using PluginWrappers.Analitica.Interface;
using PluginWrappers.Analitica.YandexMetrica.Controller;
using PluginWrappers.Crashlytics.FabricSDK.Controller;
using PluginWrappers.Crashlytics.Interface;
using PluginWrappers.IAPs.Controller;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.IAPs.UnityIAP.Controller;
using PluginWrappers.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;
using Zenject;

namespace PluginWrappers
{
    public class PluginsBootstrapper : IPluginsBootstrapper
    {
        private const string YandexApiKey = "yandex-appmetrica-api-key";
        private const string IronSourceAppKey = "ironsource-app-key";
        private const string PurchasesJsonPath = "Jsons/PurchasesSKU";

        private readonly DiContainer _container;

        public PluginsBootstrapper(DiContainer container)
        {
            _container = container;
        }

        public void Bind()
        {
            var pluginsObject = new GameObject("Plugins");
            // Without this the object would be destroyed when the next scene loads.
            Object.DontDestroyOnLoad(pluginsObject);

            var analytics = new YandexMetricaController(YandexApiKey);
            analytics.Initialize();
            _container.Bind<IAnalitycs>().FromInstance(analytics);

            var crashlytics = new FabricCrashlytics();
            crashlytics.Initialize(pluginsObject);
            _container.Bind<ICrashlytics>().FromInstance(crashlytics);

            var ads = new IronSourceController(IronSourceAppKey);
            ads.Initialize(pluginsObject, _container.Resolve<IUnityAPI>(), EAdsType.Rewarded);
            _container.Bind<IAds>().FromInstance(ads);

            _container.Bind<ISKUDataProvider>().To<SKUDataProvider>().AsSingle();
            _container.Bind<IPurchaseController>().To<PurchaseController>().AsSingle();
            _container.Bind<IIAPController>().To<UnityIAPController>().AsSingle();

            // AsSingle makes this Resolve and every later injection share one SKUDataProvider, so
            // the data loaded here is what other consumers see.
            var skuDataProvider = _container.Resolve<ISKUDataProvider>();
            skuDataProvider.LoadData(PurchasesJsonPath);
            _container.Resolve<IIAPController>().Initialize(skuDataProvider.GetAllSKU());
        }
    }
}
