/*
 * Runs the sequence shown after the player dies: a following camera points at the killer, a banner
 * names the killer and their weapon, and after a pause the screen fades and the player's own
 * camera is restored. Initialize and BinderInitialize must both be called before OnDie, because
 * the sequence uses the stored player and binder. OnDie gives BeginShow a callback that runs
 * FinishShow and then the caller's completion action. That callback runs only through the long
 * screen fade, which starts after the three-second pause and only if the round is still in
 * progress.
 */
using System.Collections;
using GameCore.Game.CameraControllerSwitcher.Enums;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.FollowingCamera.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.KillCamera.Enum;
using GameCore.Game.KillCamera.Interface;
using GameCore.Game.SpawnPoints.Interfaces;
using General.ScreenFade.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.KillCamera.Controller
{
    public class KillCameraController : IKillCameraController
    {
        private const float TimeShowKillCamera = 3;

        /// <summary>
        /// Together with FollowLocalOffset, this places the camera target half a unit up and five
        /// units ahead of the killer's camera parent. The target is turned 180 degrees about the
        /// vertical axis so it looks back toward the killer.
        /// </summary>
        private static readonly Quaternion FollowLocalRotation = Quaternion.Euler(0f, 180f, 0f);

        private static readonly Vector3 FollowLocalOffset = new Vector3(0f, 0.5f, 5f);

        private readonly ICameraControllerSwitcher _cameraSwitcher;

        private readonly ICharactersStorage _charactersStorage;

        private readonly IGameRoundController _gameRoundController;

        private readonly ISpawnPointProviderPlayer _spawnPointProvider;

        private readonly IScreenFadeController _screenFadeController;

        private readonly ITranslator _translator;

        private readonly IUnityAPI _unityAPI;

        private readonly IWeaponDataProvider _weaponDataProvider;

        private readonly IFollowingCamera _followingCamera;

        private IPlayer _player;

        private IBinder<EKillCameraLogicUnit> _binder;

        private Transform _followTarget;

        public KillCameraController(ISpawnPointProviderPlayer spawnPointProvider,
            ICameraControllerSwitcher cameraSwitcher,
            IGameRoundController gameRoundController,
            IScreenFadeController screenFadeController,
            IUnityAPI unityAPI,
            ICharactersStorage charactersStorage,
            ITranslator translator,
            IWeaponDataProvider weaponDataProvider,
            IFollowingCamera followingCamera)
        {
            _cameraSwitcher = cameraSwitcher;
            _charactersStorage = charactersStorage;
            _gameRoundController = gameRoundController;
            _screenFadeController = screenFadeController;
            _weaponDataProvider = weaponDataProvider;
            _followingCamera = followingCamera;

            _translator = translator;
            _unityAPI = unityAPI;
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
        }

        public void BinderInitialize(IBinder<EKillCameraLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnDie(int damageOwnerId, string weaponName, bool willRespawn, System.Action onComplited = null)
        {
            ICharacter killer = _charactersStorage.GetCharacterById(damageOwnerId);

            // A null or empty weapon name gives no weapon data, and the banner then shows an empty
            // weapon name.
            WeaponData killerWeaponData = string.IsNullOrEmpty(weaponName)
                ? null
                : _weaponDataProvider.GetWeaponData(weaponName);

            BeginShow(killer, killerWeaponData, () =>
            {
                FinishShow(willRespawn);

                onComplited?.Invoke();
            });
        }

        private void BeginShow(ICharacter killer, WeaponData weapon, System.Action callback)
        {
            _cameraSwitcher.SetCameraController(ECameraControllerType.FollowingCamera);
            // Detaches the avatar camera from the player's rig while the following camera takes
            // over; FinishShow reattaches it.
            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(null);

            // When the player is their own killer, no camera target or banner is set up, but the
            // pause and the fade still run.
            if (_player != killer)
            {
                SetFollowingCamera(killer);
                SetTextNickname(killer, weapon);
            }

            _unityAPI.StartCoroutineDelegate(WaitPause(TimeShowKillCamera, () =>
            {
                // If the round ended during the pause, no fade starts, so neither FinishShow nor
                // the onComplited action runs.
                if (!_gameRoundController.RoundInProgress)
                {
                    return;
                }

                _screenFadeController.BeginLongFade(callback, false);
            }));
        }

        private void FinishShow(bool willRespawn)
        {
            _followingCamera.Stop();
            _player.AvatarsContainer.AvatarCameraController
                .SetCameraParent(_player.AvatarTransformPoints.CameraParentTransform);

            _binder.InvokeEvent(EKillCameraLogicUnit.Hide, null);

            // The fast fade is finished only when the player will respawn and the round is still
            // in progress.
            if (!willRespawn || !_gameRoundController.RoundInProgress)
            {
                return;
            }

            _screenFadeController.FinishFastFade(null);
        }

        private void SetFollowingCamera(ICharacter killer)
        {
            // One target object is created on first use and then reused, reparented onto each new
            // killer.
            if (_followTarget == null)
            {
                _followTarget = new GameObject("TrackingTheKiller").transform;
            }

            _followTarget.SetParent(killer.AvatarTransformPoints.CameraParentTransform);
            _followTarget.localPosition = FollowLocalOffset;
            _followTarget.localRotation = FollowLocalRotation;

            _followingCamera.Follow(_followTarget);
        }

        private void SetTextNickname(ICharacter killer, WeaponData weapon)
        {
            string nameWeapon = weapon == null ? string.Empty : weapon.WeaponName;

            // The localized YOU_KILL pattern receives the nickname as {0} and the weapon name as
            // {1}, and the whole text is uppercased.
            string textShow = string.Format(
                _translator.Get("YOU_KILL"),
                killer.Nickname, nameWeapon).ToUpper();

            // The text is set before Show, and the weapon payload may be null.
            _binder.InvokeEvent(EKillCameraLogicUnit.SetKillText, textShow);
            _binder.InvokeEvent(EKillCameraLogicUnit.Show, null);
            _binder.InvokeEvent(EKillCameraLogicUnit.SetWeapon, weapon);
        }

        private IEnumerator WaitPause(float timeWait, System.Action onComplited)
        {
            yield return new WaitForSeconds(timeWait);

            onComplited?.Invoke();
        }
    }
}
