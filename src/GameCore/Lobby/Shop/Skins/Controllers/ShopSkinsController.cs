/*
 * Runs the lobby skin shop. At initialization it spawns one pooled list entry and one pooled 3D
 * model per skin in SortId order, hands both to the view through the binder, and wires each
 * entry's buy and select buttons. Buy presses are dispatched by currency type to a soft-currency,
 * in-app or rewarded-ad handler, and a successful buy offers the award window, whose confirmation
 * selects the skin. The selection is saved in SharedData and mirrored on each entry, each model
 * and the lobby avatar. BinderInitialize must run before Initialization, and Initialization before
 * Show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.AudioController.Interfaces;
using General.SkinsDataProvider.Data;
using General.SkinsDataProvider.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Lobby.LobbyAvatarController.Interfaces;
using GameCore.Lobby.Shop.Skins.Controllers.Behaviors;
using GameCore.Lobby.Shop.Skins.Controllers.Behaviors.Interfaces;
using GameCore.Lobby.Shop.Skins.Enums;
using GameCore.Lobby.Shop.Skins.Interfaces;
using GameCore.Lobby.Shop.Skins.Views;
using MVC.Interfaces;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.Localization.Interfaces;
using GameCore.Shared;
using UnityEngine;
using Unity.API.Interfaces;

namespace GameCore.Lobby.Shop.Skins.Controllers
{
    public class ShopSkinsController : IShopSkinsController
    {
        private const string ShopSkinViewName = "SkinElement";
        
        private const string ClickSound = "click";
        /// <summary>
        /// Seconds between polls of rewarded-ad readiness in MonitorAdReady.
        /// </summary>
        private const float TimeRefreshAdsState = 2f;
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly ISkinsDataProvider _shopSkinsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly SharedData _sharedData;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IShopSkinsStorage _shopSkinsStorage;
        private readonly IAds _adsController;
        private readonly IUnityAPI _unityAPI;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ILobbyAvatarController _lobbyAvatarController;
        private readonly IItemAwardWindowController _awardWindowController;
        private readonly ITranslator _translator;

        /// <summary>
        /// Buy handler per currency type, looked up by indexer in each buy callback; only Soft, IAP
        /// and Ad have entries, so any other type throws KeyNotFoundException when its buy button
        /// is pressed.
        /// </summary>
        private readonly IDictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>> _buyActions;
        /// <summary>
        /// Price text strategy per currency type: Soft, IAP and Hard share one default instance,
        /// while Ad uses a strategy built on the skin storage.
        /// </summary>
        private readonly IDictionary<ECurrencyType, IGetViewPriceText> _getPriceTextBehaviors;
        
        /// <summary>
        /// Keyed by skin name and filled in CreateViews together with _skinModels;
        /// SelectCurrentSkin expects each view key to also have a model.
        /// </summary>
        private IDictionary<string, ShopSkinView> _skinViews;
        private IDictionary<string, GameObject> _skinModels;
        private IBinder<EShopSkinsLogicUnit> _binder;
        /// <summary>
        /// Deferred LINQ query filtering the provider's skins to ad-priced ones, re-evaluated each
        /// time MonitorAdReady enumerates it.
        /// </summary>
        private IEnumerable<ShopSkinData> _adSkinsView;
        
        /// <summary>
        /// Enumerator started by Show, kept so Close can pass the same instance to
        /// StopCoroutineDelegate.
        /// </summary>
        private IEnumerator _coroutineMonitor;
        
        public ShopSkinsController(
            IWindowFSM<ELobbyWindowType> windowFsm,
            ILobbyAvatarController lobbyAvatarController,
            ISkinsDataProvider shopSkinsDataProvider,
            IAudioController audioController,
            IPoolWrapper poolWrapper,
            SharedData sharedData,
            ICurrencyStorage currencyStorage,
            IShopSkinsStorage shopSkinsStorage,
            IAds adsController,
            IUnityAPI unityAPI,
            ITranslator translator,
            IIAPController iapController,
            IAnalyticsEvents analyticsEvents, 
            IItemAwardWindowController awardWindowController)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _shopSkinsDataProvider = shopSkinsDataProvider;
            _poolWrapper = poolWrapper;
            _sharedData = sharedData;
            _currencyStorage = currencyStorage;
            _shopSkinsStorage = shopSkinsStorage;
            _adsController = adsController;
            _unityAPI = unityAPI;
            _translator = translator;
            _iapController = iapController;
            _analyticsEvents = analyticsEvents;
            _lobbyAvatarController = lobbyAvatarController;
            _awardWindowController = awardWindowController;

            _buyActions = new Dictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>>
            {
                { ECurrencyType.Soft, BuySoftSkin },
                { ECurrencyType.IAP, BuyIapSkin },
                { ECurrencyType.Ad, BuyAdSkin },
            };

            var defaultViewPriceText = new DefaultViewPriceText(currencyStorage);
            
            _getPriceTextBehaviors = new Dictionary<ECurrencyType, IGetViewPriceText>
            {
                { ECurrencyType.Soft, defaultViewPriceText},
                { ECurrencyType.IAP, defaultViewPriceText},
                { ECurrencyType.Hard, defaultViewPriceText },
                { ECurrencyType.Ad, new AdViewPriceText(shopSkinsStorage)},
            };
            
            // Unsubscribed in Dispose.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// Must run before Initialization, because creating views and models raises AttachSkinView
        /// and AttachSkinModel on _binder.
        /// </summary>
        public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopSkinsLogicUnit.OpenBankButtonPressed, OpenBankButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.RestorePurchasesPressed, RestorePurchasesPressed);
        }

        public void Initialization()
        {
            // Views and models must exist first, since SelectCurrentSkin iterates _skinViews and
            // indexes _skinModels.
            CreateViews();
            SelectCurrentSkin(_sharedData.SkinName);
        }

        private void CreateViews()
        {
            _skinViews = new Dictionary<string, ShopSkinView>();
            _skinModels = new Dictionary<string, GameObject>();
            var skinDatas = _shopSkinsDataProvider.GetShopSkinDatas();
            // Entries are attached in SortId order, so each new entry is appended after the
            // previous one under the list parent.
            foreach (var skinData in skinDatas.OrderBy(s => s.SortId))
            {
                CreateSkinView(skinData);
                CreateSkinModel(skinData);
                SetPurchaseAction(skinData);
            }
            // Built from the unsorted list; only used to toggle buy buttons, so order does not
            // matter.
            _adSkinsView = skinDatas.Where(x=>x.CurrencyType == ECurrencyType.Ad);
        }

        private void CreateSkinModel(ShopSkinData skinData)
        {
            // The skin name doubles as the pool key for the model prefab.
            var model = _poolWrapper.Spawn(skinData.Name, Vector3.zero, Quaternion.identity);
            _skinModels[skinData.Name] = model;
            _lobbyAvatarController.AddPlayerModel(skinData.Name, model);
            // The view reparents the model under its model parent.
            _binder.InvokeEvent(EShopSkinsLogicUnit.AttachSkinModel, model.transform);
        }

        private void CreateSkinView(ShopSkinData skinData)
        {
            var skinViewGameObject = _poolWrapper.Spawn(ShopSkinViewName,Vector3.zero, Quaternion.identity);
            var skinView = skinViewGameObject.GetComponent<ShopSkinView>();
            skinView.SetTranslator(_translator);
            skinView.SetName(skinData.Name);
            skinView.SetIcon(skinData.Icon);
            // A skin counts as owned if it is flagged default or is already in storage.
            skinView.SetIsBuyedState(skinData.IsDefault || _shopSkinsStorage.SkinThereIs(skinData.Name));
            if (skinData.CurrencyType == ECurrencyType.IAP)
            {
                // IAP prices come from the store asynchronously; the buy button stays disabled
                // until the callback reports success, and on failure it stays disabled and shows
                // "-" as the price.
                skinView.IsButtonBuyEnable = false;
                
                _iapController.GetPriceString(skinData.SKU, (result, price) =>
                {
                    skinView.IsButtonBuyEnable = result;
                    skinView.SetPrice(_currencyStorage.GetCurrencyIcon(skinData.CurrencyType), result ? price : "-");
                });
            }
            else
            {
                skinView.SetPrice(_currencyStorage.GetCurrencyIcon(skinData.CurrencyType),
                    _getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
            }
            
            // Both closures capture this skin's data and view, so each entry's buttons act only on
            // their own skin.
            skinView.SetBuyCallback(() =>
            {
                _audioController.PlayOneSound(ClickSound, 1f);
                _buyActions[skinData.CurrencyType](skinData, skinView);
            });
            skinView.SetSelectCallback(() =>
            {
                _audioController.PlayOneSound(ClickSound, 1f);
                SelectCurrentSkin(skinData.Name);
            });
            
            _skinViews[skinData.Name] = skinView;
            
            _binder.InvokeEvent(EShopSkinsLogicUnit.AttachSkinView, skinView.transform);
        }

        /// <summary>
        /// Registers the skin with the IAP controller and assigns its Purchase delegate without
        /// invoking it; when invoked, the delegate marks the entry as bought and sends a
        /// transaction event only if the store returns a price for the SKU.
        /// </summary>
        private void SetPurchaseAction(ShopSkinData skinData)
        {
            _iapController.RegisterPurchase(skinData);
            
            skinData.Purchase = () =>
            {
                _skinViews[skinData.Name].SetIsBuyedState(true);
                _iapController.GetPriceIsoAndValue(skinData.SKU, (isExist, currency, price) =>
                {
                    if (isExist)
                    {
                        _analyticsEvents.SendEventTransaction(skinData.SKU, currency, price);
                    }
                });
            };
        }

        /// <summary>
        /// If the cost is affordable, spends it, logs it, stores and saves ownership, swaps the
        /// entry to its select button and shows the award window; otherwise it opens the bank
        /// window.
        /// </summary>
        private void BuySoftSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            if (_currencyStorage.HaveCurrencyForCost(skinData))
            {
                _currencyStorage.SpendCurrency(skinData);
                // The amount is negated to log spending, e.g. a price of 500 is sent as -500.
                _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuyItem, skinData.Name, ESoftCurrencyScreen.Shop,-skinData.CurrencyValue);
                _shopSkinsStorage.AddSkin(skinData.Name);
                _shopSkinsStorage.Save();
                skinView.SetIsBuyedState(true);
                ShowSkinItemAwardWindow(skinData);
            }
            else
            {
                _windowFsm.Advance(ELobbyWindowType.ShopBank);
                _analyticsEvents.SendEventBankOpen(EBankOpenSource.MainScreen);
            }
        }

        /// <summary>
        /// Shows the in-progress window while the store purchase runs, then returns to the skins
        /// window whatever the result; this handler doesn't record ownership and only shows the
        /// award window on success.
        /// </summary>
        private void BuyIapSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);
            _audioController.PlayOneSound(ClickSound, 1f);
            _iapController.Purchase(skinData.SKU, (result) =>
            {
                _windowFsm.Advance(ELobbyWindowType.ShopSkins);
                if (result)
                {
                    ShowSkinItemAwardWindow(skinData);
                }
            });
        }

        /// <summary>
        /// Each fully watched rewarded ad adds one to the skin's stored progress, and the skin
        /// unlocks when progress equals CurrencyValue; if no rewarded ad is ready, the press does
        /// nothing.
        /// </summary>
        private void BuyAdSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            if (_adsController.IsReadyRewarded)
            {
                _adsController.ShowRewarded((result =>
                {
                    if (result == EShowResult.Finished)
                    {
                        _shopSkinsStorage.AddGetProgress(skinData.Name, 1);
                        _shopSkinsStorage.Save();

                        // Example: with CurrencyValue 3, the first two finished ads only refresh
                        // the price text, and the third brings progress to 3 and unlocks the skin.
                        if (_shopSkinsStorage.GetGetProgress(skinData.Name) == skinData.CurrencyValue)
                        {
                            _shopSkinsStorage.AddSkin(skinData.Name);
                            _shopSkinsStorage.Save();
                            skinView.SetIsBuyedState(true);
                            ShowSkinItemAwardWindow(skinData);
                        }
                        else
                        {
                            // Recomputed so the Ad strategy reads the just-saved progress.
                            skinView.SetPrice(_currencyStorage.GetCurrencyIcon(skinData.CurrencyType),
                                _getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
                        }
                    }

                    // Sent for every show result, not only Finished.
                    _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.MainScreen, result);
                }));
            }
        }
        
        /// <summary>
        /// Shows the award window with the localized name from key SKIN_NAME_&lt;name&gt;;
        /// confirming selects the skin, and the window is closed either way.
        /// </summary>
        private void ShowSkinItemAwardWindow(ShopSkinData skinData)
        {
            var icon = skinData.Icon;
            var msgAwardName = 
                _translator.Get($"SKIN_NAME_{skinData.Name}");
            
            _awardWindowController.ShowSkin(icon, msgAwardName, result =>
            {   
                if (result)
                {
                    SelectCurrentSkin(skinData.Name);
                }
                _awardWindowController.Close();
            });
        }
        
        /// <summary>
        /// Marks the matching entry as selected and activates only its model, switches the lobby
        /// avatar to it, then saves the name. A null or empty name falls back to the first skin
        /// flagged IsDefault. A name with no entry leaves every entry unselected and every model
        /// hidden, but it is still saved.
        /// </summary>
        private void SelectCurrentSkin(string skinName)
        {
            if (string.IsNullOrEmpty(skinName))
            {
                skinName = _shopSkinsDataProvider.GetShopSkinDatas().FirstOrDefault(s=>s.IsDefault).Name;
            }
            
            foreach (var skinView in _skinViews)
            {
                skinView.Value.SetSelectedState(skinView.Key == skinName);
                _skinModels[skinView.Key].SetActive(skinView.Key == skinName);
                if (skinView.Key == skinName)
                {
                    _lobbyAvatarController.SelectModel(skinView.Key);
                }
            }
            _sharedData.SkinName = skinName;
            _sharedData.Save();
        }

        private void OnLanguageChange()
        {
            foreach (var skinView in _skinViews)
            {
                skinView.Value.Retranslate();
            }
        }
        
        private void OpenBankButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.ShopBank);
            _analyticsEvents.SendEventBankOpen(EBankOpenSource.MainScreen);
            _audioController.PlayOneSound(ClickSound, 1f);
        }

        private void CloseButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.PlayOneSound(ClickSound, 1f);
        }
        
        private void RestorePurchasesPressed(object someObject)
        {
            // Restore only starts when the IAP controller reports IsRestoringPurchases; its result
            // is ignored, and the skins window is shown again.
            if (_iapController.IsRestoringPurchases)
            {
                _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);
                _audioController.PlayOneSound(ClickSound, 1f);
                _iapController.Restore(result =>
                {
                    _windowFsm.Advance(ELobbyWindowType.ShopSkins);
                });
            }
        }
        
        /// <summary>
        /// The restore button's visibility is reset from the IAP controller on every open, and a
        /// fresh ad-monitor coroutine starts each time.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(EShopSkinsLogicUnit.RestoreButtonEnable, _iapController.IsRestoringPurchases);
            _binder.InvokeEvent(EShopSkinsLogicUnit.Open);
            _coroutineMonitor = MonitorAdReady();
            _unityAPI.StartCoroutineDelegate(_coroutineMonitor);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopSkinsLogicUnit.Close);
            // Guards against Close being called before any Show.
            if (_coroutineMonitor != null)
            {
                _unityAPI.StopCoroutineDelegate(_coroutineMonitor);
            }
        }

        /// <summary>
        /// Every TimeRefreshAdsState (2) seconds it sets the buy button of each ad-priced skin to
        /// the current rewarded-ad readiness, and it loops until Close stops it.
        /// </summary>
        private IEnumerator MonitorAdReady()
        {
            while (true)
            {
                var isReady = _adsController.IsReadyRewarded;
                foreach (var shopSkinData in _adSkinsView)
                {
                    _skinViews[shopSkinData.Name].IsButtonBuyEnable = isReady;
                }
                
                yield return new WaitForSeconds(TimeRefreshAdsState);
            }
        }

        public void Dispose()
        {
            // Matches the subscription made in the constructor.
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
