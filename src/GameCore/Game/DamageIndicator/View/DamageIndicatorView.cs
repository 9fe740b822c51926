/*
 * Shows a hit-direction arrow that fades out over TimeShowHit. ShowHit, reached through the
 * binder, turns the arrow to the negated angle and sets full opacity. Update then lowers alpha by
 * deltaTime / TimeShowHit every frame while it is above zero, so at 30 frames per second a hit
 * fades out in about 30 frames.
 */
using GameCore.Game.DamageIndicator.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DamageIndicator.View
{
    public class DamageIndicatorView : MonoBehaviour, IView<EDamageIndicatorLogicUnit>
    {
        private const float TimeShowHit = 1f;

        [SerializeField] private RectTransform _arrow;
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<EDamageIndicatorLogicUnit> _binder;

        public void BinderInitialize(IBinder<EDamageIndicatorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDamageIndicatorLogicUnit.ShowHit, ShowHit);
        }

        private void ShowHit(object someObject)
        {
            float angle = (float) someObject;

            _arrow.localEulerAngles = new Vector3(0f, 0f, -angle);
            _canvasGroup.alpha = 1f;
        }

        private void Update()
        {
            if (_canvasGroup.alpha > 0)
            {
                _canvasGroup.alpha -= Time.deltaTime / TimeShowHit;
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
