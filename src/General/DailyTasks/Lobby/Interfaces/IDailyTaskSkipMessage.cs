using System;
using GameCore.Currency.Enums;
using General.DailyTasks.Lobby.Enums;
using MVC.Interfaces;

namespace General.DailyTasks.Lobby.Interfaces
{
    public interface IDailyTaskSkipMessage : ILogic<EDailyTaskSkipMessageLogicUnit>, IDisposable
    {
        /// <summary>
        /// Currency and price come in two separate pairs; onClosed receives a bool when the message
        /// closes.
        /// </summary>
        void Show(ECurrencyType skipCurrency, int skipPrice, ECurrencyType complitedCurrency, int complitedPrice, Action<bool> onClosed);
        void Close();
    }
}
