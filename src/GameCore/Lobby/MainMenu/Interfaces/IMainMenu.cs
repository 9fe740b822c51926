/*
 * Declares the main menu window, whose battle button can be made interactable or not.
 */
using GameCore.Lobby.MainMenu.Enums;
using General.WindowController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.MainMenu.Interfaces
{
    public interface IMainMenu : ILogic<EMainMenuLogicUnit>, IWindow
    {
        void SetBattleButtonInteractable(bool state);
    }
}
