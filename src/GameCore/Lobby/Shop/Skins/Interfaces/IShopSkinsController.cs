using System;
using GameCore.Lobby.Shop.Skins.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.Shop.Skins.Interfaces
{
    /// <summary>
    /// Initialization is separate from construction and has to be called explicitly.
    /// </summary>
    public interface IShopSkinsController : ILogic<EShopSkinsLogicUnit>, IWindow, IDisposable
    {
        void Initialization();
    }
}
