/*
 * Runs a networked round countdown. The master client decrements the time each frame and publishes
 * it to a room property once per whole-second change, while the other clients read that property
 * whenever it changes. Each published or received tick goes through ShowTimeLeft, which advances
 * animation and sound levels against caller-set thresholds, sends the rounded seconds to the view
 * through the binder and plays a beep. When time runs out on either side, the peep loops are
 * switched off and the registered completion callbacks run. BinderInitialize and the level setters
 * should come before Initialize, which needs the duration, close-time and time-left room
 * properties to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using General.AudioController.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Enums;
using GameCore.Game.GameRound.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameRound.Controller
{
    public class GameRoundController : IGameRoundController
    {
        private const string RoomRoundDurationName = "roomRoundDuration";
        private const string RoomTimeToCloseName = "roomTimeToClose";
        private const string RoomRoundTimeLeftName = "roomRoundTimeLeft";
        private const string RoomIsClosedName = "roomIsClosed";
        
        private const string SoundPathTwoPeep = "TwoPeep";
        private const string SoundPathOnePeep = "OnePeep";

        private readonly INetworkProperties _networkProperties;
        private readonly IAudioController _audioController;
        private readonly IList<Action> _onCompleteActions;

        private EGameMode _currentGameMode;
        /// <summary>
        /// Whole-second floor of _timeLeft at the last publish; CustomUpdate publishes only when
        /// this floor changes.
        /// </summary>
        private int _timeLeftRounded;
        /// <summary>
        /// Indices into the animation and sound threshold arrays; each only grows, by at most one
        /// per ShowTimeLeft call.
        /// </summary>
        private int _currentAnimationLevel;
        private int _currentSoundsLevel;
        private float _timeLeft;
        private float _timeToCloseRoom;
        /// <summary>
        /// Gates CustomUpdate; it is cleared when the round completes or when counting is turned
        /// off.
        /// </summary>
        private bool _inProcess;
        /// <summary>
        /// Keeps the room-closed property from being written more than once.
        /// </summary>
        private bool _roomWasClosed;
        private float[] _timeAnimationLevels;
        private float[] _timeSoundsLevels;
        private AudioSource _onePeepAudioSourse;
        private AudioSource _twoPeepAudioSourse;

        private IBinder<EGameRoundLogicUnit> _binder;

        public GameRoundController(INetworkProperties networkProperties, IAudioController audioController)
        {
            _currentAnimationLevel = 0;
            _currentSoundsLevel = 0;
            _networkProperties = networkProperties;
            _audioController = audioController;
            _onCompleteActions = new List<Action>();
        }

        public float RoundDuration { get; private set; }
        public bool RoundInProgress => _timeLeft > 0;
        public float TimeLeft => _timeLeft;
        public float TimePassed => RoundDuration - TimeLeft;

        /// <summary>
        /// True while thresholds remain unconsumed, and false when no thresholds were set.
        /// </summary>
        private bool IsAnimationLevel => _timeAnimationLevels != null && _currentAnimationLevel < _timeAnimationLevels.Length;
        private bool IsSoundsLevel => _timeSoundsLevels != null && _currentSoundsLevel < _timeSoundsLevels.Length;

        /// <summary>
        /// Both audio sources are fetched on first use and then cached.
        /// </summary>
        private AudioSource OnePeepSound => _onePeepAudioSourse ?? (_onePeepAudioSourse = _audioController.GetAudioSource(SoundPathOnePeep, 1));
        private AudioSource TwoPeepSound => _twoPeepAudioSourse ?? (_twoPeepAudioSourse = _audioController.GetAudioSource(SoundPathTwoPeep, 1));

        public void BinderInitialize(IBinder<EGameRoundLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize()
        {
            object roundDuration = _networkProperties.GetProperty(RoomRoundDurationName);
            object timeToClose = _networkProperties.GetProperty(RoomTimeToCloseName);
            
            if (roundDuration == null)
                throw new Exception($"Error. Network property {RoomRoundDurationName} is null.");
            if (timeToClose == null)
                throw new Exception($"Error. Network property {RoomTimeToCloseName} is null.");

            // These casts unbox, so each property must hold a boxed float or an
            // InvalidCastException is thrown.
            RoundDuration = (float) roundDuration;
            _timeToCloseRoom = (float) timeToClose;
            // Seeds _timeLeft from the currently published value rather than from the full
            // duration.
            UpdateTimeLeft();
            _networkProperties.SubscribeChangeProperty(RoomRoundTimeLeftName, OnChangeRoomTimeProperty);
            _inProcess = true;
        }

        public void SetGameMode(EGameMode gameMode)
        {
            _currentGameMode = gameMode;
        }

        public EGameMode GetCurrentGameMode()
        {
            if (_currentGameMode == EGameMode.Nothing)
                throw new Exception("Error. You should set GameMode before getting it.");
            return _currentGameMode;
        }

        public void SetTimeCountingState(bool state)
        {
            // Turning counting off also stops reacting to remote time updates; turning it on
            // subscribes again.
            if (state == false)
                _networkProperties.UnSubscribeChangeProperty(RoomRoundTimeLeftName,
                    OnChangeRoomTimeProperty);
            else
                _networkProperties.SubscribeChangeProperty(RoomRoundTimeLeftName, OnChangeRoomTimeProperty);

            _inProcess = state;
        }

        /// <summary>
        /// Thresholds are seconds compared in array order; for example, (10, 5) raises level 1 when
        /// the shown time reaches 10 and level 2 at 5.
        /// </summary>
        public void SetTimeAnimationLevels(params float[] timeAnimationLevels)
        {
            _timeAnimationLevels = timeAnimationLevels;
        }

        public void SetTimeSoundsLevels(params float[] timeSoundsLevels)
        {
            _timeSoundsLevels = timeSoundsLevels;
        }
        
        /// <summary>
        /// Only non-master clients follow the published value; the master drives its own timer in
        /// CustomUpdate and ignores this change.
        /// </summary>
        private void OnChangeRoomTimeProperty()
        {
            if (_networkProperties.LocalPlayerIsMaster == false)
            {
                UpdateTimeLeft();
                ShowTimeLeft(Mathf.RoundToInt(_timeLeft));

                if (_timeLeft <= 0)
                {
                    _inProcess = false;
                    RoundComplete();
                }
            }
        }

        /// <summary>
        /// Every client decrements locally, but only the master publishes. With _timeLeft 10.2 and
        /// _timeLeftRounded 10, a 0.3 s frame gives 9.9 and floor 9, so 9.9 is published and 10 is
        /// shown through RoundToInt.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_inProcess)
            {
                _timeLeft -= deltaTime;
                
                if (_networkProperties.LocalPlayerIsMaster)
                {
                    int timeLeftRounded = Mathf.FloorToInt(_timeLeft);
                    if (_timeLeftRounded != timeLeftRounded)
                    {
                        // Negative time is clamped before publishing, so other clients receive 0
                        // and complete in OnChangeRoomTimeProperty; the floor computed above stays
                        // negative.
                        if (_timeLeft < 0)
                            _timeLeft = 0;
                        _timeLeftRounded = timeLeftRounded;
                        _networkProperties.SetProperty(RoomRoundTimeLeftName, _timeLeft);

                        if (_roomWasClosed == false && _timeLeft <= _timeToCloseRoom)
                        {
                            _networkProperties.SetProperty(RoomIsClosedName, true);
                            _roomWasClosed = true;
                        }

                        ShowTimeLeft(Mathf.RoundToInt(_timeLeft));

                        // Uses the unclamped floor. Going from 0.9 to -0.1 gives -1, so in the
                        // same tick the master publishes 0, shows 0 and completes.
                        if (_timeLeftRounded < 0)
                        {
                            _inProcess = false;
                            RoundComplete();
                        }
                    }
                }
            }
        }

        private void UpdateTimeLeft()
        {
            // A missing property throws here before the cast can fail.
            if (_networkProperties.GetProperty(RoomRoundTimeLeftName) == null)
                throw new Exception($"Error. Network property {RoomRoundTimeLeftName} is null.");
            
            _timeLeft = (float) _networkProperties.GetProperty(RoomRoundTimeLeftName);
            _timeLeftRounded = Mathf.FloorToInt(_timeLeft);
        }

        private void ShowTimeLeft(int timeLeft)
        {
            // Only the current threshold is checked, so levels advance one per call even when
            // several thresholds are already passed. The pre-incremented value is sent, so the
            // first level raised is 1.
            if (IsAnimationLevel && timeLeft <= _timeAnimationLevels[_currentAnimationLevel])
                _binder.InvokeEvent(EGameRoundLogicUnit.SetAnimationLevel, ++_currentAnimationLevel);
            
            if (IsSoundsLevel && timeLeft <= _timeSoundsLevels[_currentSoundsLevel])
                _currentSoundsLevel++;
            
            _binder.InvokeEvent(EGameRoundLogicUnit.SetTimeLeft, timeLeft);
            PlaySound();
        }
        
        /// <summary>
        /// Level 1 plays a single peep per shown second and level 2 a double peep. Level 3 or
        /// higher starts the single peep looping once, and the loop flag keeps it from restarting
        /// on each tick.
        /// </summary>
        private void PlaySound()
        {
            if (_currentSoundsLevel > 2)
            {
                if (OnePeepSound.loop == false)
                {
                    OnePeepSound.loop = true;
                    OnePeepSound.Play();
                }
            }
            else if (_currentSoundsLevel > 1)
                TwoPeepSound.Play();
            else if (_currentSoundsLevel > 0)
                OnePeepSound.Play();
        }

        /// <summary>
        /// A delegate that is already registered is not added again.
        /// </summary>
        public void AddOnComplete(Action action)
        {
            if (_onCompleteActions.Contains(action) == false)
                _onCompleteActions.Add(action);
        }

        /// <summary>
        /// Clearing loop stops a looping peep from repeating after its current play.
        /// </summary>
        private void RoundComplete()
        {
            OnePeepSound.loop = false;
            TwoPeepSound.loop = false;
            
            // Null entries are skipped by the conditional invoke.
            foreach (Action onCompleteAction in _onCompleteActions)
                onCompleteAction?.Invoke();
        }

        /// <summary>
        /// Clearing the callbacks means a later completion runs none of them.
        /// </summary>
        public void Dispose()
        {
            _networkProperties.UnSubscribeChangeProperty(RoomRoundTimeLeftName, OnChangeRoomTimeProperty);
            _onCompleteActions.Clear();
        }
    }
}
