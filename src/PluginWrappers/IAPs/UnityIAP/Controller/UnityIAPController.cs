/*
 * Supplies the in-app purchase catalog and runs purchases through Unity IAP. SKUDataProvider reads
 * the SKU list from a JSON resource, and UnityIAPController registers those SKUs with Unity IAP in
 * lowercase, waiting for OnInitialized before it answers price or purchase calls. A purchase keeps
 * its callback by product id until ProcessPurchase or OnPurchaseFailed answers it. A success also
 * grants the item through PurchaseController, which adds and saves the matching skin, and triggers
 * every registered IPurchasedItem with that id. Calls made before initialization answer false at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Lobby.Shop.Skins.Interfaces;
using General.SkinsDataProvider.Data;
using General.SkinsDataProvider.Interfaces;
using PluginWrappers.IAPs.Controller;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Enum;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.IAPs.Interfaces;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// LoadData must run before GetAllSKU, which otherwise throws.
/// </summary>
public class SKUDataProvider : ISKUDataProvider
{
    private readonly General.ResourceProviders.Interfaces.IResourceProvider _resourceProvider;

    private IEnumerable<ShopPurchaseData> _purchaseData;

    public SKUDataProvider(General.ResourceProviders.Interfaces.IResourceProvider resourceProvider)
    {
        _resourceProvider = resourceProvider;
    }

    public void LoadData(string purchaseJsonPath)
    {
        // A missing asset or empty text throws instead of leaving an empty catalog.
        var asset = _resourceProvider.LoadAsset<TextAsset>(purchaseJsonPath);
        if (asset == null)
            throw new Exception($"Error. Json: {purchaseJsonPath} - not found in resources.");

        if (string.IsNullOrEmpty(asset.text))
            throw new Exception("Error. Json file is empty.");

        // The text must be a JSON array whose objects map onto the SKU and ProductType properties
        // of ShopPurchaseData.
        _purchaseData = LitJson.JsonMapper.ToObject<List<ShopPurchaseData>>(asset.text);
    }

    public IEnumerable<ShopPurchaseData> GetAllSKU()
    {
        if (_purchaseData == null)
            throw new Exception("Error. Data not loaded.");

        return _purchaseData;
    }
}

namespace PluginWrappers.IAPs.Data
{
    public class ShopPurchaseData
    {
        public string SKU { get; set; }
        /// <summary>
        /// Cast straight to Unity's ProductType in Initialize, so its numeric values must match
        /// that enum.
        /// </summary>
        public EProductType ProductType { get; set; }
    }
}

namespace PluginWrappers.IAPs.UnityIAP.Controller
{
    public class PurchaseController : IPurchaseController
    {
        private readonly IShopSkinsStorage _skinsStorage;
        private readonly ISkinsDataProvider _skinsDataProvider;
        
        public PurchaseController(IShopSkinsStorage skinsStorage, ISkinsDataProvider skinsDataProvider)
        {
            _skinsStorage = skinsStorage;
            _skinsDataProvider = skinsDataProvider;
        }

        public void Purchase(string purchaseId)
        {
            AddSkin(_skinsDataProvider.GetShopSkinDataBySKU(purchaseId));
        }

        private void AddSkin(ShopSkinData skinData)
        {
            // An id with no matching skin data grants nothing and saves nothing.
            if (skinData != null)
            {
                _skinsStorage.AddSkin(skinData.Name);
                _skinsStorage.Save();
            }
        }
    }

    public class UnityIAPController : IIAPController, IStoreListener
    {
        /// <summary>
        /// Null until Unity IAP calls OnInitialized; IsInitialized checks it before any store
        /// access.
        /// </summary>
        private IStoreController _controller;
        // This visibly stores platform-extensions for the intialized UnityIAP service.
        private IExtensionProvider _extensions;

        /// <summary>
        /// Holds one pending callback per lowercase product id; entries are removed when answered.
        /// </summary>
        private readonly Dictionary<string, Action<bool>> _onPurchaseEvents;
        private readonly IPurchaseController _purchaseController;
        private readonly List<IPurchasedItem> _purchaseList;

        public UnityIAPController(IPurchaseController purchaseController)
        {
            _purchaseController = purchaseController;
            _purchaseList = new List<IPurchasedItem>();
            _onPurchaseEvents = new Dictionary<string, Action<bool>>();
        }

        private bool IsInitialized => _controller != null && _extensions != null;

        public bool IsRestoringPurchases => false;

        public void Initialize(IEnumerable<ShopPurchaseData> sku)
        {
            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var item in sku)
            {
                // Ids are lowercased here and in every lookup. Catalog SKUs that differ only in
                // case therefore map to the same store id, and a SKU listed as "Gold_Pack" is
                // known to the store as "gold_pack".
                builder.AddProduct(item.SKU.ToLower(), (ProductType) item.ProductType);
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration and this class itself.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// IsRestoringPurchases is false, so this does not reach RestoreTransactions and does not
        /// invoke onRestored.
        /// </summary>
        public void Restore(Action<bool> onRestored)
        {
            if (IsInitialized)
            {
                if (IsRestoringPurchases)
                {
                    _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(onRestored);
                }
            }
        }

        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            // Duplicate registrations are ignored, compared with the item's Equals.
            if (!_purchaseList.Contains(purchasedItem))
                _purchaseList.Add(purchasedItem);
        }

        public void GetPriceString(string productID, Action<bool, string> onPriced)
        {
            if (IsInitialized)
            {
                productID = productID.ToLower();
                var product = _controller.products.WithID(productID);

                // An id not in the catalog answers false with a null price string.
                if (product != null)
                    onPriced?.Invoke(true, product.metadata.localizedPriceString);
                else
                    onPriced?.Invoke(false, null);
            }
            else
            {
                onPriced?.Invoke(false, null);
            }
        }

        public void GetPriceIsoAndValue(string productID, Action<bool, string, decimal> onPriced)
        {
            if (IsInitialized)
            {
                productID = productID.ToLower();
                var product = _controller.products.WithID(productID);

                // Failure answers false, null and 0.
                if (product != null)
                    onPriced?.Invoke(true, product.metadata.isoCurrencyCode, product.metadata.localizedPrice);
                else
                    onPriced?.Invoke(false, null, 0);
            }
            else
            {
                onPriced?.Invoke(false, null, 0);
            }
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            if (IsInitialized)
            {
                productID = productID.ToLower();
                var toBuy = _controller.products.WithID(productID);

                // A product the store marks unavailable answers false without starting a purchase.
                if (toBuy != null && toBuy.availableToPurchase)
                {
                    // The callback is stored before InitiatePurchase, because the store answers
                    // later through ProcessPurchase or OnPurchaseFailed. A second purchase of the
                    // same id while one is pending makes Dictionary.Add throw.
                    PurchaseEventAdd(productID, onPurchased);
                    _controller.InitiatePurchase(toBuy);
                }
                else
                {
                    onPurchased?.Invoke(false);
                }
            }
            else
            {
                onPurchased?.Invoke(false);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _extensions = extensions;
        }

        /// <summary>
        /// Only logs the reason. The controller stays uninitialized, so every later price or
        /// purchase call answers false.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log($"UnityIAP.OnInitializeFailed: {error}");
        }

        /// <summary>
        /// Grants the item, answers and drops any pending callback, then triggers registered items,
        /// and returns Complete so Unity IAP treats the transaction as finished. For example,
        /// buying "Gold_Pack" arrives here as "gold_pack", so a registered item must use the
        /// lowercase SKU to be triggered.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEventArgs)
        {
            var product = purchaseEventArgs.purchasedProduct;
            var productID = product.definition.id;
            _purchaseController.Purchase(productID);
            PurchaseEventInvoke(productID, true);
            PurchaseFromRegisterInvoke(productID);
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            PurchaseEventInvoke(product.definition.id, false);
        }

        private void PurchaseEventAdd(string productID, Action<bool> onPurchased)
        {
            _onPurchaseEvents.Add(productID, onPurchased);
        }

        /// <summary>
        /// Ids with no pending callback, such as purchases delivered without a Purchase call here,
        /// are skipped.
        /// </summary>
        private void PurchaseEventInvoke(string productID, bool result)
        {
            if (_onPurchaseEvents.ContainsKey(productID))
            {
                _onPurchaseEvents[productID]?.Invoke(result);
                _onPurchaseEvents.Remove(productID);
            }
        }

        private void PurchaseFromRegisterInvoke(string productID)
        {
            // Compares SKUs exactly, so the case must match the lowercase product id.
            var list = _purchaseList.Where(x => x.SKU == productID);
            foreach (var item in list)
            {
                item.Purchase?.Invoke();
            }
        }

        /// <summary>
        /// Clears pending callbacks without invoking them and leaves the store connection set.
        /// </summary>
        public void Dispose()
        {
            _onPurchaseEvents.Clear();
            _purchaseList.Clear();
        }
    }
}
