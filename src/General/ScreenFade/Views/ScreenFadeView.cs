/*
 * Applies fade values from the binder to a CanvasGroup's alpha, where 0 is transparent and 1 is
 * opaque. The CanvasGroup must sit on the same GameObject; it is fetched during binding, and the
 * binder is disposed on destroy.
 */
using General.ScreenFade.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace General.ScreenFade.Views
{
    public class ScreenFadeView : MonoBehaviour, IView<EScreenFadeLogicUnit>
    {
        private CanvasGroup _canvasGroup;
        private IBinder<EScreenFadeLogicUnit> _binder;

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EScreenFadeLogicUnit.SetFadeValue, SetFadeValue);
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        private void SetFadeValue(object someObject)
        {
            // The payload must be a boxed float; any other type fails the cast.
            var value = (float) someObject;
            _canvasGroup.alpha = value;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
