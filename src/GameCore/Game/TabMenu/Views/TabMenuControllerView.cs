/*
 * Shows one tab window at a time. Each TabInfo pairs a button and a window with a tab type. A
 * button click, or an OpenTab event from the controller, activates the windows whose type matches
 * and hides the rest. It then reports the change back through OnChangeTab.
 */
using System;
using GameCore.Game.Enums;
using GameCore.Game.TabMenu.Enums;
using MVC.Interfaces;
using UnityEngine;


namespace GameCore.Game.TabMenu.Views
{
    /// <summary>
    /// Marked serializable so Unity can store and edit the entries of tabInfos in the Inspector.
    /// </summary>
    [Serializable]
    public class TabInfo
    {
        public UnityEngine.UI.Button Button;
        public EGameTabType WindowType;
        public GameObject Window;
    }
    
    public class TabMenuControllerView : MonoBehaviour, IView<ETabMenuLogicUnit> 
    {
        [SerializeField] private TabInfo[] tabInfos;

        private IBinder<ETabMenuLogicUnit> _binder;

        public void BinderInitialize(IBinder<ETabMenuLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ETabMenuLogicUnit.OpenTab, OpenTab);

            foreach (var tabInfo in tabInfos)
            {
                // Each foreach iteration gets a fresh tabInfo variable, so each button's lambda
                // closes over its own entry and its own type.
                tabInfo.Button.onClick.AddListener(() =>
                {
                    foreach (var info in tabInfos)
                    {
                        info.Window.SetActive(info.WindowType == tabInfo.WindowType);

                        // If several entries share a type, OnChangeTab fires once for each
                        // matching entry, not once per click.
                        if (info.WindowType == tabInfo.WindowType)
                        {
                            _binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, tabInfo.WindowType);   
                        }
                    }
                });
            }
        }

        private void OpenTab(object someObject)
        {
            var type = (EGameTabType) someObject;
            
            foreach (var tabInfo in tabInfos)
            {
                tabInfo.Window.SetActive(tabInfo.WindowType == type);
                
                if (tabInfo.WindowType == type)
                {
                    _binder.InvokeEvent(ETabMenuLogicUnit.OnChangeTab, type);   
                }
            }
        }

        public void OnDestroy()
        {
            if (_binder == null) return;
            
            _binder.Dispose();
        }
    }
}
