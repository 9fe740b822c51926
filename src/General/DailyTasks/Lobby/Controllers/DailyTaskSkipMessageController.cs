/*
 * Drives the confirmation dialog for skipping a daily task. Show stores the caller's callback,
 * builds the window data from translations, icons and the player's ability to pay, and raises the
 * binder's Show event for the view. The view's Apply and Cancel events come back through the
 * listeners registered in BinderInitialize and report true or false to that callback.
 * BinderInitialize must run before Show or Close, since both raise events through the binder.
 * Closing the dialog is left to the caller through Close.
 */
using System;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using General.DailyTasks.Lobby.Data;
using General.DailyTasks.Lobby.Enums;
using General.DailyTasks.Lobby.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using PluginWrappers.Localization.Interfaces;

namespace General.DailyTasks.Lobby.Controllers
{
    public class DailyTaskSkipMessageController : IDailyTaskSkipMessage, IDisposable, ILogic<EDailyTaskSkipMessageLogicUnit>
    {
        private readonly IIconsDataProvider _iconsProvider;
        private readonly ITranslator _translator;
        private readonly ICurrencyStorage _currencyStorage;
        private readonly IAds _adsController;

        /// <summary>
        /// Set by Show and cleared after the first button press, so one dialog reports at most
        /// once.
        /// </summary>
        private Action<bool> _onClosed;

        private IBinder<EDailyTaskSkipMessageLogicUnit> _binder;
        

        public DailyTaskSkipMessageController(IIconsDataProvider iconsProvider, ITranslator translator,
            IAds adsController, ICurrencyStorage currencyStorage)
        {
            _iconsProvider = iconsProvider;
            _adsController = adsController;
            _translator = translator;
            _currencyStorage = currencyStorage;
        }

        /// <summary>
        /// Both listeners receive the view's payload and ignore it.
        /// </summary>
        public void BinderInitialize(IBinder<EDailyTaskSkipMessageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonApplyPress, ButtonApplyPress);
            _binder.AddListenerObject(EDailyTaskSkipMessageLogicUnit.ButtonCancelPress, ButtonCancelPress);
        }

        public void Show(ECurrencyType skipCurrency, int skipPrice, ECurrencyType complitedCurrency, int complitedPrice, Action<bool> onClosed)
        {
            _onClosed = onClosed;
            
            var data = new DailyTaskSkipMessageWindowData
            {
                Message = _translator.Get("DAILY_TASK_MSG"),
                MessageSkip = GetMessageSkipTask(skipCurrency),
                MessageComplited = _translator.Get("DAILY_TASK_MSG_COMPLITED"),
                PriceSkip = skipPrice,
                PriceComplited = complitedPrice,
                SpriteSkipIcon = _iconsProvider.GetCurrencySprite(skipCurrency),
                SpriteComplitedIcon = _iconsProvider.GetCurrencySprite(complitedCurrency),
                ButtonApplyEnable = GetButtonApplyEnableState(skipCurrency, skipPrice),
                IsShowSkipPrice = GetShowSkipPriceState(skipCurrency, skipPrice)
            };

            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Show, data);
        }

        private string GetMessageSkipTask(ECurrencyType currency)
        {
            // Ad-priced skips use their own message key.
            return currency == ECurrencyType.Ad ? _translator.Get("DAILY_TASK_MSG_SKIP_AD") : _translator.Get("DAILY_TASK_MSG_SKIP");
        }

        public void Close()
        {
            _binder.InvokeEvent(EDailyTaskSkipMessageLogicUnit.Close, null);
        }

        private void ButtonCancelPress(object someObject)
        {
            _onClosed?.Invoke(false);
            _onClosed = null;
        }

        private void ButtonApplyPress(object someObject)
        {
            _onClosed?.Invoke(true);
            _onClosed = null;
        }

        private bool GetShowSkipPriceState(ECurrencyType currency, int price)
        {
            // Ad-priced skips hide the price block, and every other currency shows it.
            return currency != ECurrencyType.Ad;
        }

        private bool GetButtonApplyEnableState(ECurrencyType currency, int price)
        {
            // For ads the Apply button follows whether a rewarded ad is ready. For currencies it
            // follows what the currency storage reports for that cost.
            if (currency == ECurrencyType.Ad)
            {
                return _adsController.IsReadyRewarded;
            }
            else if (currency != ECurrencyType.Ad)
            {
                return _currencyStorage.HaveCurrencyForCost(currency, price);
            }
            else
            {
                return true;
            }
        }

        public void Dispose()
        {
            // Drops the pending callback, so a press after disposal reports nothing.
            _onClosed = null;
        }
    }
}
