/*
 * Checks purchases through the Unity IAP controller: an unknown product or an uninitialised store
 * ends with an unpaid result, and a processed purchase of a skin SKU completes, answers paid and
 * stores the skin.
 */
using System.Collections.Generic;
using GameCore.Lobby.Shop.Skins.Interfaces;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.IAPs.UnityIAP.Controller;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests.Plugins
{
    public class PurchaseTests
    {
        private const string PackSku = "soft_currency_pack_1";

        [Fact]
        public void UnknownProductOrStoreNotReadyEndsThePurchaseUnpaid()
        {
            var rig = new PluginsRig();
            var results = new List<bool>();
            // Never given OnInitialized, so this controller has no store when Purchase is called.
            var notStarted = new UnityIAPController(rig.Container.Resolve<IPurchaseController>());

            // The container's controller is asked for a SKU that does not exist.
            rig.Container.Resolve<IIAPController>().Purchase("no_such_product", results.Add);
            notStarted.Purchase(PackSku, results.Add);

            Assert.Equal(new[] { false, false }, results);
        }

        [Fact]
        public void PaidPurchaseOfASkinAddsTheSkinAndAnswersPaid()
        {
            var rig = new PluginsRig();
            var iap = new UnityIAPController(rig.Container.Resolve<IPurchaseController>());
            var store = new PendingStore("skin_ranger");
            // The same object acts as both the store controller and the extension provider.
            iap.OnInitialized(store, store);
            var results = new List<bool>();
            iap.Purchase("skin_ranger", results.Add);

            // Plays the store confirming the pending purchase, which completes the callback held
            // by Purchase.
            var processed = iap.ProcessPurchase(new PurchaseEventArgs(store.products.WithID("skin_ranger")));

            Assert.Equal(PurchaseProcessingResult.Complete, processed);
            Assert.Equal(new[] { true }, results);
            // The SKU "skin_ranger" results in the skin "Ranger" being present in the skins
            // storage.
            Assert.True(rig.Container.Resolve<IShopSkinsStorage>().SkinThereIs("Ranger"));
        }

        // A store whose purchases stay pending until the test answers them.
        private class PendingStore : IStoreController, IExtensionProvider
        {
            public PendingStore(string sku)
            {
                products = new ProductCollection(new[] { new Product(sku) });
            }

            public ProductCollection products { get; }

            /// <summary>
            /// Does nothing, so a purchase stays open until the test calls ProcessPurchase.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
            }

            public T GetExtension<T>()
            {
                // Supplies no store extensions.
                return default;
            }
        }
    }
}
