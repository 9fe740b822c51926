/*
 * Draws a faint red overlay when a hit event arrives and fades it out over about half a second in
 * Update.
 */
using GameCore.Game.Characters.Player.HittingScreenDrawable.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Player.HittingScreenDrawable.Views
{
    public class HittingScreenControllerView : MonoBehaviour, IView<EHittingScreenDrawableLogicUnit>
    {
        [SerializeField] private Image _hittingScreenImage;

        private const float ScreenFadeTime = 0.5f;
        private const float ScreenFadeSpeed = 5f;
        
        private Color32 _startColor;
        private Color32 _finishColor;
        
        private float _timer;
        private bool _inProcess;
        
        private IBinder<EHittingScreenDrawableLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EHittingScreenDrawableLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EHittingScreenDrawableLogicUnit.DrawHittingScreenImage, DrawHittingScreenImage);
        }

        private void Awake()
        {
            // Red with alpha 10 out of 255 is the flash tint, and the same red fully transparent
            // is the final tint.
            _startColor = new Color32(255, 0, 0, 10);
            _finishColor = new Color32(255, 0, 0, 0);
        }

        private void DrawHittingScreenImage(object someObject)
        {
            // A hit during a fade resets color and alpha but keeps the running timer, so the fade
            // still ends ScreenFadeTime after it began.
            _hittingScreenImage.color = _startColor;
            _hittingScreenImage.canvasRenderer.SetAlpha(Constants.FloatConstants.FloatOne);
            _inProcess = true;
        }

        private void Update()
        {
            if (_inProcess)
            {
                _timer += Time.deltaTime;
                
                float newAlpha = _hittingScreenImage.canvasRenderer.GetAlpha();
                // Moves alpha a fraction of the way toward FloatZero each frame; for example, at
                // 60 fps the step is about 0.0167 * 5 = 0.083 of the remaining gap.
                newAlpha = Mathf.Lerp(newAlpha, Constants.FloatConstants.FloatZero, Time.deltaTime * ScreenFadeSpeed);
   
                _hittingScreenImage.canvasRenderer.SetAlpha(newAlpha);
                
                // The lerp alone never reaches zero, so after ScreenFadeTime the image is given
                // the transparent tint and the fade stops.
                if (_timer >= ScreenFadeTime)
                {
                    _hittingScreenImage.color = _finishColor;
                    _inProcess = false;
                    _timer = 0f;
                }
            }
        }

        public void OnDestroy()
        {
            // Null-conditional because the binder may never have been initialized.
            _binder?.Dispose();
        }
    }
}
