/*
 * Declares the award window, which shows either a skin sprite with a title or a currency with a
 * title and caption. It reports closing through an Action<bool> and can be closed directly.
 */
using GameCore.Currency.Enums;
using GameCore.Lobby.ItemAwardWindow.Enums;
using MVC.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Lobby.ItemAwardWindow.Interfaces
{
    public interface IItemAwardWindowController : ILogic<EItemAwardWindowLogicUnity>, IDisposable
    {
        void ShowSkin(Sprite sprite, string title, Action<bool> onClosed);
        void ShowCurrency(ECurrencyType currencyType, string title, string caption, Action<bool> onClosed);
        void Close();
    }
}
