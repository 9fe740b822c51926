/*
 * A second network countdown for the landing-area phase. It works like the round timer but without
 * levels or sounds: the master counts down and publishes the time to a room property at each
 * whole-second change, and the other clients mirror that property. Each tick sends the rounded
 * seconds to the view through the binder. The room is marked closed once fewer than five whole
 * seconds remain, and the registered callbacks run when time is exhausted. Initialize requires the
 * time-left property to exist and resets the view's animation level to 0.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.GameRound.Enums;
using GameCore.Game.GameRound.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameRound.Controller
{
    public class GameRoundLandingAreaController : IGameRoundLandingAreaController
    {
        private const string RoomLandingAreaTimeLeftName = "roomLandingAreaTimeLeft";
        private const string RoomIsClosedName = "roomIsClosed";

        /// <summary>
        /// Compared against the floored time; with floors of 5 and then 4, the room closes at 4.
        /// </summary>
        private const float RoomTimeToClose = 5;
        
        private readonly INetworkProperties _networkProperties;
        private readonly IList<Action> _onCompleteActions;
        
        private float _timeLeft;
        private int _timeLeftRounded;
        private bool _timerInProcess;
        private bool _roomWasClosed;
        
        private IBinder<EGameRoundLandingAreaLogicUnit> _binder;

        public GameRoundLandingAreaController(INetworkProperties networkProperties)
        {
            _onCompleteActions = new List<Action>();
            _networkProperties = networkProperties;
        }
        
        public void BinderInitialize(IBinder<EGameRoundLandingAreaLogicUnit> binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Starts from the published value; BinderInitialize must come first because the binder is
        /// used here.
        /// </summary>
        public void Initialize()
        {
            UpdateTimeLeft();
            _networkProperties.SubscribeChangeProperty(RoomLandingAreaTimeLeftName, OnChangeRoomTimeProperty);
            _timerInProcess = true;
            _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetAnimationLevel, 0);
        }

        /// <summary>
        /// Runs on non-master clients only, since the master is the source of the value.
        /// </summary>
        private void OnChangeRoomTimeProperty()
        {
            if (_networkProperties.LocalPlayerIsMaster == false)
            {
                UpdateTimeLeft();
                _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetTimeLeft, Mathf.RoundToInt(_timeLeft));

                if (_timeLeft <= 0)
                {
                    _timerInProcess = false;
                    InvokeOnComplete();
                }
            }
        }

        private void UpdateTimeLeft()
        {
            object timeLeft = _networkProperties.GetProperty(RoomLandingAreaTimeLeftName);
            if (timeLeft == null)
                throw new Exception($"Error. Network property {RoomLandingAreaTimeLeftName} is null.");
	
            _timeLeft = (float) _networkProperties.GetProperty(RoomLandingAreaTimeLeftName);
            _timeLeftRounded = Mathf.FloorToInt(_timeLeft);
        }

        /// <summary>
        /// The check runs before the decrement, so the first frame after Initialize compares the
        /// seeded floor with itself and publishes nothing. Seeded at 3.05 with 0.1 s frames, the
        /// first frame leaves 2.95, then the second frame sees floor 2 against 3, publishes 2.95
        /// and shows 3.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_timerInProcess)
            {
                if (_networkProperties.LocalPlayerIsMaster)
                {
                    int timeLeftRounded = Mathf.FloorToInt(_timeLeft);
                    if (_timeLeftRounded != timeLeftRounded)
                    {
                        // Clamped so the other clients see 0 and finish; the stored floor stays
                        // negative, so the master finishes in this same tick.
                        if (_timeLeft < 0)
                            _timeLeft = 0;
                        _timeLeftRounded = timeLeftRounded;
                        _networkProperties.SetProperty(RoomLandingAreaTimeLeftName, _timeLeft);

                        _binder.InvokeEvent(EGameRoundLandingAreaLogicUnit.SetTimeLeft, Mathf.RoundToInt(_timeLeft));

                        if (_roomWasClosed == false && _timeLeftRounded < RoomTimeToClose)
                        {
                            _networkProperties.SetProperty(RoomIsClosedName, true);
                            _roomWasClosed = true;
                        }

                        if (_timeLeftRounded < 0)
                        {
                            _timerInProcess = false;
                            InvokeOnComplete();
                        }
                    }
                }
                // Non-master clients also decrement, but each received update overwrites this
                // value through UpdateTimeLeft.
                _timeLeft -= deltaTime;
            }
        }

        /// <summary>
        /// A delegate that is already registered is not added again.
        /// </summary>
        public void AddOnComplete(Action action)
        {
            if (_onCompleteActions.Contains(action) == false)
                _onCompleteActions.Add(action);
        }

        private void InvokeOnComplete()
        {
            foreach (Action onCompleteAction in _onCompleteActions)
                onCompleteAction?.Invoke();
        }
        
        public void Dispose()
        {
            _networkProperties.UnSubscribeChangeProperty(RoomLandingAreaTimeLeftName, OnChangeRoomTimeProperty);
            _onCompleteActions.Clear();
        }
    }
}
