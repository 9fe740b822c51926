/*
 * Maps window keys to windows without tracking which are open. ShowWindow calls Show on every
 * request, and CloseAllWindows calls Close on every registered window.
 */
using System;
using System.Collections.Generic;
using General.WindowController.Interfaces;

namespace General.WindowController.Controllers
{
    public class WindowControllerLobby<TWindowType> : IWindowController<TWindowType>
        where TWindowType : struct
    {
        private readonly IDictionary<TWindowType, IWindow> _windows;

        public WindowControllerLobby()
        {
            _windows = new Dictionary<TWindowType, IWindow>();
        }

        public void AddWindow(TWindowType windowType, IWindow window)
        {
            // Each key may be registered once, and a second AddWindow throws instead of replacing
            // the window.
            if (_windows.ContainsKey(windowType)) throw new Exception($"Error. Window, for windowType: {windowType} - exist");

            _windows[windowType] = window;
        }

        public void ShowWindow(TWindowType windowType)
        {
            if (!_windows.ContainsKey(windowType)) throw new Exception($"Error. Window, for windowType: {windowType} - not exists");

            _windows[windowType].Show();
        }

        public void CloseAllWindows()
        {
            // Windows that were never shown also receive Close.
            foreach (var window in _windows.Values)
            {
                window.Close();
            }
        }
    }
}
