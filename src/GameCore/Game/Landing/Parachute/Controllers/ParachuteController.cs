/*
 * Logic side of a parachute. It starts the view's opening timer, switches the airdrop animation,
 * plays the parachute sound for the local human player, and returns the view to the pool on
 * landing. It talks to ParachuteControllerView only through binder events. InitializeTimer and
 * Destroy go to the view, while SetPositionFromView and ParashuteOpened come back. Calls run in
 * order: InitializeAirdrop, then ParachuteOpened when the view's timer ends, then Destroy at the
 * next ground touch.
 */
using System;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Landing.Parachute.Enums;
using GameCore.Game.Landing.Parachute.Interfaces;
using GameCore.Game.Pool.Interfaces;
using General.AudioController.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Parachute.Controllers
{
    public class ParachuteController : IParachuteController, ILogic<EParachuteControllerLogicUnit>
    {
        public event Action OnAirDrop;

        private const string ParachuteSoundPath = "Parachute";
        private readonly ICharacter _character;
        private readonly IAvatarAnimationController _avatarAnimationController;
        private readonly IAvatarHittingController _avatarHittingController;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IAudioController _audioController;

        /// <summary>
        /// Null until BinderInitialize, so InitializeAirdrop and Destroy require the controller to
        /// be bound first.
        /// </summary>
        private IBinder<EParachuteControllerLogicUnit> _binder;

        /// <summary>
        /// Set only for a local non-bot character. Destroy returns it to the audio controller when
        /// set.
        /// </summary>
        private AudioSource _audioSource;

        public ParachuteController(ICharacter character, IAvatarAnimationController avatarAnimationController,
            IAvatarHittingController avatarHittingController, IPoolWrapper poolWrapper, IAudioController audioController)
        {
            _character = character;
            _avatarAnimationController = avatarAnimationController;
            _avatarHittingController = avatarHittingController;
            _poolWrapper = poolWrapper;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerVector3(EParachuteControllerLogicUnit.SetPositionFromView, SetPositionFromView);
            _binder.AddListenerObject(EParachuteControllerLogicUnit.ParashuteOpened, ParachuteOpened);
        }

        /// <summary>
        /// The duration is sent boxed as an object, and the view casts it back to float. The
        /// default is 2 seconds, and LandingOperations passes 1.
        /// </summary>
        public void InitializeAirdrop(float timeToOpenParachute = 2f)
        {
            _binder.InvokeEvent(EParachuteControllerLogicUnit.InitializeTimer, timeToOpenParachute);
            _avatarAnimationController.SetAnimationState(EAnimationType.IsAirdrop, true);

            if (_character.IsLocal && !_character.IsBot)
            {
                _audioSource = _audioController.GetAudioSource(ParachuteSoundPath);
                _audioSource.transform.SetParent(_character.AvatarTransformPoints.ParachuteParentTransform);
            }
        }

        /// <summary>
        /// Ends the airdrop animation and arms Destroy for the next ground touch. It then plays the
        /// sound for the local human player and notifies OnAirDrop subscribers.
        /// </summary>
        private void ParachuteOpened(object someObject)
        {
            _avatarAnimationController.SetAnimationState(EAnimationType.IsAirdrop, false);
            _avatarHittingController.OnTouchGround += Destroy;

            if (!_character.IsBot && _character.IsLocal)
            {
                _audioSource?.Play();
            }

            OnAirDrop?.Invoke();
        }

        /// <summary>
        /// Positions reported by the view move only local characters' models, so remote characters
        /// are left to their own clients.
        /// </summary>
        private void SetPositionFromView(Vector3 position)
        {
            if (_character.IsLocal)
            {
                _character.Model.SetPosition(position);
            }
        }

        /// <summary>
        /// Returns the audio source and has the view despawn itself through the pool. It then
        /// unhooks from ground touch and clears all OnAirDrop subscribers, so the parachute ends
        /// after one landing.
        /// </summary>
        private void Destroy()
        {
            if (_audioSource != null)
            {
                _audioController?.ReturnAudioSource(_audioSource);
            }

            _binder.InvokeEvent(EParachuteControllerLogicUnit.Destroy, _poolWrapper);

            _avatarHittingController.OnTouchGround -= Destroy;
            OnAirDrop = null;
        }
    }
}
