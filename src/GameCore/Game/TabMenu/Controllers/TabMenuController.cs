/*
 * Connects game code to the tab menu view. OpenTab forwards a tab request to the view through the
 * binder. When the view reports a tab change, every registered callback is called with the new
 * tab. BinderInitialize must run before OpenTab, because _binder stays null until then.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Enums;
using GameCore.Game.TabMenu.Enums;
using GameCore.Game.TabMenu.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.TabMenu.Controllers
{
    public class TabMenuController : ITabMenuController
    {
        private IBinder<ETabMenuLogicUnit> _binder;

        private IList<Action<EGameTabType>> _onChangeActions;

        public TabMenuController()
        {
            _onChangeActions = new List<Action<EGameTabType>>();
        }

        public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ETabMenuLogicUnit.OnChangeTab, OnChangeTab);
        }

        public void OpenTab(EGameTabType windowType)
        {
            _binder.InvokeEvent(ETabMenuLogicUnit.OpenTab, windowType);
        }

        public void SubscribeOnChangeTab(Action<EGameTabType> onChange)
        {
            // A callback that is already registered is ignored, so it runs at most once per
            // change.
            if (!_onChangeActions.Contains(onChange))
            {
                _onChangeActions.Add(onChange);
            }
        }

        public void UnSubscribeOnChangeTab(Action<EGameTabType> onChange)
        {
            if (_onChangeActions.Contains(onChange))
            {
                _onChangeActions.Remove(onChange);
            }
        }

        private void OnChangeTab(object someObject)
        {
            // The payload is unboxed directly, so it must be an EGameTabType; any other type
            // throws InvalidCastException.
            var tab = (EGameTabType) someObject;
            
            foreach (var onChange in _onChangeActions)
            {
                if (onChange == null) continue;
                
                onChange(tab);
            }
        }
    }
}
