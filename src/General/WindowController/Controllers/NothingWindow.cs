/*
 * An IWindow with empty Show and Close, so calls on it have no effect.
 */
using General.WindowController.Interfaces;

namespace General.WindowController.Controllers
{
    public class NothingWindow : IWindow
    {
        public void Close()
        {
        }

        public void Show()
        {
        }
    }
}
