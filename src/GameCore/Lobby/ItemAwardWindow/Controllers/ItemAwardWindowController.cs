/*
 * Drives the item award window. It builds an ItemAwardWindowData for a skin or a currency reward,
 * sends it to the view through the binder, and reports the player's answer through a one-shot
 * callback. BinderInitialize must be called before any Show or Close call, because those calls use
 * the binder directly. The callback gets true when the select button is pressed and false when the
 * close button is pressed, and it is cleared after that.
 */
using System;
using GameCore.Currency.Enums;
using GameCore.Lobby.ItemAwardWindow.Data;
using GameCore.Lobby.ItemAwardWindow.Enums;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.ItemAwardWindow.Controllers
{
    public class ItemAwardWindowController : IItemAwardWindowController
    {
        private readonly IIconsDataProvider _iconProvider;
        private readonly ITranslator _translator;

        /// <summary>
        /// Holds only the callback of the latest Show call. A second Show before any button press
        /// replaces the earlier callback, which is then never invoked.
        /// </summary>
        private Action<bool> _onClosed;
        private IBinder<EItemAwardWindowLogicUnity> _binder;

        public ItemAwardWindowController(IIconsDataProvider iconProvider, ITranslator translator)
        {
            _iconProvider = iconProvider;
            _translator = translator;
        }

        public void BinderInitialize(IBinder<EItemAwardWindowLogicUnity> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonSelectPress, ButtonSelectPress);
            _binder.AddListenerObject(EItemAwardWindowLogicUnity.ButtonClosePress, ButtonClosePress);
        }


        public void ShowSkin(Sprite sprite, string title, Action<bool> onClosed)
        {
            _onClosed = onClosed;
            // The caption stays empty for skins, which makes the view hide its caption text.
            var data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Skin,
                Sprite = sprite,
                Title = title,
                Caption = string.Empty,
                ButtonText = _translator.Get("SELECT")
            };
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }

        public void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed)
        {
            _onClosed = onClosed;
            var data = new ItemAwardWindowData
            {
                ContentType = EItemAwardContentType.Currency,
                Sprite = _iconProvider.GetCurrencyBigSprite(currencyType),
                Title = title,
                Caption = caption,
                ButtonText = _translator.Get("TAKE")
            };
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Show, data);
        }


        /// <summary>
        /// Only hides the view; the pending callback is neither invoked nor cleared here.
        /// </summary>
        public void Close()
        {
            _binder.InvokeEvent(EItemAwardWindowLogicUnity.Close, null);
        }

        private void ButtonSelectPress(object someObject)
        {
            _onClosed?.Invoke(true);
            // Cleared after the call, so a repeated press does nothing until the next Show.
            _onClosed = null;
        }

        private void ButtonClosePress(object someObject)
        {
            _onClosed?.Invoke(false);
            _onClosed = null;
        }

        public void Dispose()
        {
            _onClosed = null;
        }
    }
}
