/*
 * Drives the bank tab of the lobby shop. It builds one pooled purchase tile per configured pack
 * and fills each tile with an icon, an amount and a store price. It runs purchases that credit
 * soft currency and report analytics. Window changes go through the lobby window state machine.
 * The controller talks to the bank view only through the shared binder: the view raises
 * button-press events, and the controller raises open, close and tile-attach events.
 * BinderInitialize must run before Initialization, Show or Close, since all three use the binder.
 * Dispose removes the language-change subscription made in the constructor.
 */
using GameCore.Currency;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.Shop.Bank.Data;
using GameCore.Lobby.Shop.Bank.Enums;
using GameCore.Lobby.Shop.Bank.Interfaces;
using GameCore.Lobby.Shop.Bank.Views;
using General;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.AudioController.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using PluginWrappers.IAPs.Interface;
using PluginWrappers.Localization.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Lobby.Shop.Bank.Controllers
{
    public class ShopBankController : IShopBankController
    {
        /// <summary>
        /// Sound key played on every button press handled here.
        /// </summary>
        private const string ClickSound = "click";
        /// <summary>
        /// Pool key used to spawn each purchase tile; the spawned object must carry a ShopIAPView
        /// component.
        /// </summary>
        private const string IapViewName = "IAPElement";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IShopIAPsDataProvider _shopIaPsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ITranslator _translator;
        /// <summary>
        /// Tiles built by the latest Initialization call, kept so a language change can refresh
        /// their text.
        /// </summary>
        private readonly IList<ShopIAPView> _iapViews;
        private IBinder<EShopBankLogicUnit> _binder;

        public ShopBankController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController,
                                  IShopIAPsDataProvider shopIaPsDataProvider, IPoolWrapper poolWrapper,
                                  ICurrencyStorage currencyStorage, IIAPController iapController,
                                  IWindowFSM<ELobbyWindowType> windowFSM, IAnalyticsEvents analyticsEvents,
                                  ITranslator translator)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _shopIaPsDataProvider = shopIaPsDataProvider;
            _poolWrapper = poolWrapper;
            _currencyStorage = currencyStorage;
            _iapController = iapController;
            _analyticsEvents = analyticsEvents;
            _translator = translator;
            _iapViews = new List<ShopIAPView>();
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// Stores the binder and routes the view's skins and close button events to this
        /// controller.
        /// </summary>
        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EShopBankLogicUnit.OpenSkinsButtonPressed, OpenSkinsButtonPressed);
            _binder.AddListenerObject(EShopBankLogicUnit.CloseButtonPressed, CloseButtonPressed);
        }

        public void Initialization()
        {
            // Because the list is cleared, only tiles spawned in this call are refreshed on a
            // language change.
            _iapViews.Clear();

            foreach (var shopIapData in _shopIaPsDataProvider.GetShopIAPDatas())
            {
                var iapGo = _poolWrapper.Spawn(IapViewName, Vector3.zero, Quaternion.identity);
                var iapView = iapGo.GetComponent<ShopIAPView>();
                _iapViews.Add(iapView);

                // The translator must be set before SetAmountText, which reads it when the pack
                // has a bonus.
                iapView.SetTranslator(_translator);
                iapView.SetIcon(shopIapData.Icon);
                iapView.SetAmountText(shopIapData.SoftAmount, shopIapData.Bonus);
                // Buy stays disabled until the store answers with a price; if no price is found,
                // the button stays off and the price shows a dash.
                iapView.IsButtonBuyEnable = false;

                _iapController.GetPriceString(shopIapData.SKU, (result, price) =>
                {
                    iapView.IsButtonBuyEnable = result;
                    iapView.SetPriceText(result ? price : "-");
                });

                iapView.SetBuyCallback(() =>
                {
                    // The in-progress window is shown first, so the player sees it while the store
                    // handles the purchase.
                    _windowFsm.Advance(ELobbyWindowType.PurchaseInProgress);
                    _audioController.PlayOneSound(ClickSound);
                    _iapController.Purchase(
                        shopIapData.SKU, purchaseResult =>
                                         {
                                             // The callback returns to the bank window whether the
                                             // purchase succeeded or not.
                                             _windowFsm.Advance(ELobbyWindowType.ShopBank);

                                             if (purchaseResult)
                                             {
                                                 // SoftAmount already includes the bonus: for
                                                 // SoftAmount 1200 and Bonus 200, the tile shows 1
                                                 // 000 + 200 and 1200 is credited.
                                                 _currencyStorage.AddCurrency(ECurrencyType.Soft,
                                                     shopIapData.SoftAmount);
                                                 _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuySoft,
                                                     string.Empty, ESoftCurrencyScreen.Shop,
                                                     shopIapData.SoftAmount);
                                                 // The transaction event needs the currency code and
                                                 // numeric price, which are fetched separately and
                                                 // sent only when the store returns them.
                                                 _iapController.GetPriceIsoAndValue(
                                                     shopIapData.SKU,
                                                     (isExist, currency, price)
                                                         =>
                                                     {
                                                         if (isExist)
                                                             _analyticsEvents.SendEventTransaction(shopIapData.SKU,
                                                                 currency, price);
                                                     });
                                             }
                                         });
                });

                // The view parents the tile under its list container; this needs BinderInitialize
                // to have run.
                _binder.InvokeEvent(EShopBankLogicUnit.AttachView, iapView.transform);
            }
        }

        private void OpenSkinsButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.ShopSkins);
            _audioController.PlayOneSound(ClickSound);
        }

        private void CloseButtonPressed(object someObject)
        {
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.PlayOneSound(ClickSound);
        }

        private void OnLanguageChange()
        {
            foreach (var iapView in _iapViews)
                iapView.UpdateTranslation();
        }

        #region IWindow

        /// <summary>
        /// Show and Close only raise binder events; the view toggles its canvas group in response.
        /// </summary>
        public void Show()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Open);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Close);
        }

        #endregion

        #region Destroy

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }

        #endregion
    }
}
