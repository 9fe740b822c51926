using System;
using General.Interfaces;
using General.ScreenFade.Enums;
using MVC.Interfaces;

namespace General.ScreenFade.Interfaces
{
    /// <summary>
    /// Offers fast and long fades; FinishFastFade's callback is optional, and immediatelyFade
    /// defaults to false.
    /// </summary>
    public interface IScreenFadeController : ILogic<EScreenFadeLogicUnit>, IUpdatable
    {
        void BeginFastFade(Action completeCallback, bool immediatelyFade = false);
        void BeginLongFade(Action completeCallback, bool immediatelyFade = false);
        void FinishFastFade(Action completeCallback = null);
    }
}
