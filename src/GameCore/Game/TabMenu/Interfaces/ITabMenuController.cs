/*
 * Declares the tab menu, which opens an EGameTabType tab and lets callers subscribe to and
 * unsubscribe from tab changes.
 */
using GameCore.Game.Enums;
using GameCore.Game.TabMenu.Enums;
using MVC.Interfaces;
using System;

namespace GameCore.Game.TabMenu.Interfaces
{
    public interface ITabMenuController : ILogic<ETabMenuLogicUnit>
    {
        void OpenTab(EGameTabType windowType);

        void SubscribeOnChangeTab(Action<EGameTabType> onChange);

        void UnSubscribeOnChangeTab(Action<EGameTabType> onChange);
    }
}
