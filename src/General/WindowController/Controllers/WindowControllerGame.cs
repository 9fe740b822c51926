/*
 * Maps window keys to windows and tracks which are open. Each window is shown at most once until
 * CloseAllWindows closes the open ones and resets that record.
 */
using System;
using System.Collections.Generic;
using General.WindowController.Interfaces;

namespace General.WindowController.Controllers
{
    public class WindowControllerGame<TWindowType> : IWindowController<TWindowType>
        where TWindowType : struct
    {
        private readonly IDictionary<TWindowType, IWindow> _windows;
        private readonly IList<TWindowType> _openedWindows;

        public WindowControllerGame()
        {
            _windows = new Dictionary<TWindowType, IWindow>();
            _openedWindows = new List<TWindowType>();
        }

        public void AddWindow(TWindowType windowType, IWindow window)
        {
            if (_windows.ContainsKey(windowType)) throw new Exception($"Error. Window, for windowType: {windowType} already exists");

            _windows[windowType] = window;
        }

        public void ShowWindow(TWindowType windowType)
        {
            if (!_windows.ContainsKey(windowType)) throw new Exception($"Error. Window, for windowType: {windowType} - not exists");

            // A repeat ShowWindow for an open window is ignored, so Show is not called twice.
            if (!_openedWindows.Contains(windowType))
            {
                _openedWindows.Add(windowType);
                _windows[windowType].Show();
            }
        }

        public void CloseAllWindows()
        {
            // Only windows opened through ShowWindow are closed, in the order they were opened;
            // registered but unopened windows get no Close call.
            foreach (var openedWindow in _openedWindows)
            {
                _windows[openedWindow].Close();
            }

            _openedWindows.Clear();
        }
    }
}
