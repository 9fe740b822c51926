/*
 * Times a screen fade and sends its value, from 0 to 1, to the view through the binder.
 * BeginFastFade or BeginLongFade raises the value to 1 over 1 or 3 seconds. FinishFastFade or
 * FinishLongFade lowers it to 0, and each fade fires its callback on reaching its end. Progress
 * moves only in CustomUpdate, so the owner must tick it every frame. BinderInitialize must come
 * first because each value change invokes the binder.
 */
using System;
using General.Interfaces;
using General.ScreenFade.Enums;
using General.ScreenFade.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace General.ScreenFade.Controllers
{
    public class ScreenFadeController : IScreenFadeController, ILogic<EScreenFadeLogicUnit>, IUpdatable
    {
        private const float FadeFastTime = 1f;
        private const float FadeLongTime = 3f;

        private float _timeTotal;
        private float _timeCounter;
        private float _value;
        private Action _fadeCompleteCallback;
        private FadeStatus _fadeStatus;

        private IBinder<EScreenFadeLogicUnit> _binder;

        /// <summary>
        /// Clamps to the range 0 to 1 and notifies the view on every set; the end checks in
        /// CustomUpdate rely on the clamp giving exactly 1 or 0.
        /// </summary>
        private float Value
        {
            get => _value;
            set
            {
                _value = Mathf.Clamp01(value);
                _binder.InvokeEvent(EScreenFadeLogicUnit.SetFadeValue, _value);
            }
        }

        public void BinderInitialize(IBinder<EScreenFadeLogicUnit> binder)
        {
            _binder = binder;
        }

        public void BeginFastFade(Action completeCallback, bool immediatelyFade = false)
        {
            BeginFadeInternal(FadeFastTime, immediatelyFade, completeCallback);
        }

        public void BeginLongFade(Action completeCallback, bool immediatelyFade = false)
        {
            BeginFadeInternal(FadeLongTime, immediatelyFade, completeCallback);
        }

        public void FinishFastFade(Action completeCallback)
        {
            FinishFadeInternal(FadeFastTime, completeCallback);
        }

        public void FinishLongFade(Action completeCallback = null)
        {
            FinishFadeInternal(FadeLongTime, completeCallback);
        }

        private void BeginFadeInternal(float time, bool immediatelyFade, Action completeCallback)
        {
            _fadeCompleteCallback = completeCallback;
            // While a fade-in runs, a second Begin only replaces the callback and the timer keeps
            // going; from any other status the timer restarts at 0.
            if (_fadeStatus != FadeStatus.FadeInProgres)
            {
                // A zero duration makes the first update divide a positive delta by 0. The result
                // is infinity, which clamps to 1 and completes the fade at once.
                _timeTotal = immediatelyFade ? 0f : time;
                _timeCounter = 0f;
                _fadeStatus = FadeStatus.FadeInProgres;
            }
        }

        private void FinishFadeInternal(float time, Action completeCallback)
        {
            // Finish always restarts the timer, even in the middle of a fade-in, so the next
            // update recomputes the value down from 1.
            _fadeCompleteCallback = completeCallback;
            _fadeStatus = FadeStatus.NotFadeInProgress;
            _timeTotal = time;
            _timeCounter = 0f;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_fadeStatus == FadeStatus.FadeInProgres)
            {
                // With the 1-second fast fade and 0.5-second deltas, the value is 0.5 and then
                // 1.0. At 1.0 the status becomes Faded and the callback fires.
                Value = (_timeCounter += deltaTime) / _timeTotal;
                if (Value == 1f)
                {
                    _fadeStatus = FadeStatus.Faded;
                    _fadeCompleteCallback?.Invoke();
                }
            }
            else if (_fadeStatus == FadeStatus.NotFadeInProgress)
            {
                // On the 3-second long fade-out, after 1.5 seconds the value is 1 - 1.5/3 = 0.5.
                Value = 1f - (_timeCounter += deltaTime) / _timeTotal;
                if (Value == 0f)
                {
                    _fadeStatus = FadeStatus.None;
                    _fadeCompleteCallback?.Invoke();
                }
            }
        }

        /// <summary>
        /// None and Faded are resting states that CustomUpdate ignores.
        /// </summary>
        private enum FadeStatus : int
        {
            None = 0,
            FadeInProgres = 1,
            Faded = 2,
            NotFadeInProgress = 3
        }
    }
}
