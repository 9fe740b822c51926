using System;
using GameCore.Lobby.Shop.Bank.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.Shop.Bank.Interfaces
{
    /// <summary>
    /// Initialization is separate from construction and has to be called explicitly.
    /// </summary>
    public interface IShopBankController : ILogic<EShopBankLogicUnit>, IWindow, IDisposable
    {
        void Initialization();
    }
}
