/*
 * Listens on the binder for landing-area timer events and forwards them to a GameTimeView. The
 * level is passed through unchanged, and the seconds count is split into minutes and seconds
 * before display. The binder is disposed when the object is destroyed.
 */
using System;
using GameCore.Game.GameRound.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameRound.Views
{
    public class GameRoundLandingAreaView : MonoBehaviour, IView<EGameRoundLandingAreaLogicUnit>
    {
        [SerializeField]
        private GameTimeView _timeView;
	
        private IBinder<EGameRoundLandingAreaLogicUnit> _binder;
	
        public void BinderInitialize(IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetTimeLeft, SetTimeLeft);
            _binder.AddListenerObject(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, SetAnimationLevel);
        }

        private void SetAnimationLevel(object someObject)
        {
            int level = (int)someObject;
            _timeView.SetAnimationLevel(level);
        }

        /// <summary>
        /// The payload must be a boxed int; 75 becomes 1 minute and 15 seconds. Minutes is the 0–59
        /// component, so whole hours are dropped.
        /// </summary>
        private void SetTimeLeft(object someObject)
        {
            TimeSpan duration = TimeSpan.FromSeconds((int)someObject);
            _timeView.SetText(duration.Minutes, duration.Seconds);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
