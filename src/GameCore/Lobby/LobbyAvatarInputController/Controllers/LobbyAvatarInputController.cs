/*
 * Links the lobby avatar input view to the currently selected model. Jump input plays the avatar's
 * Jump animation, and shot input plays the weapon's Fire animation and muzzle flash.
 * SetCurrentSkinModelData must be called, after BinderInitialize, before a jump event arrives,
 * because JumpFromView uses the stored model data without a null check.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Lobby.LobbyAvatarController.Implementations;
using GameCore.Lobby.LobbyAvatarInputController.Enums;
using GameCore.Lobby.LobbyAvatarInputController.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarInputController.Controllers
{
    public class LobbyAvatarInputController : ILobbyAvatarInputController
    {
        private const string ShotAnimationName = "Fire";
        
        private SkinModelData _currentSkinModelData;
        private Animator _currentWeaponAnimator;
        private ShotFlashHolder _currentWeaponShotFlashHolder;

        private IBinder<ELobbyAvatarInputLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyAvatarInputLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.JumpFromView, JumpFromView);
            _binder.AddListenerObject(ELobbyAvatarInputLogicUnit.ShotFromView, ShotFromView);
        }

        public void SetCurrentSkinModelData(SkinModelData skinModelData)
        {
            _currentSkinModelData = skinModelData;
            // The weapon's Animator and ShotFlashHolder are looked up once here, so a shot does
            // not search the weapon each time.
            _currentWeaponAnimator = skinModelData.WeaponObject.GetComponentInChildren<Animator>();
            _currentWeaponShotFlashHolder = skinModelData.WeaponObject.GetComponentInChildren<ShotFlashHolder>();
            // The view gets the model object and the weapon cooldown as two separate events.
            _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.SetCurrentSkinModel, skinModelData.ModelObject);
            _binder.InvokeEvent(ELobbyAvatarInputLogicUnit.SetCurrentSkinWeaponCooldown, skinModelData.WeaponCooldown);
        }

        private void JumpFromView(object someObject)
        {
            _currentSkinModelData.AnimationController.PlayAnimation(EAnimationType.Jump);
        }

        private void ShotFromView(object someObject)
        {
            // Each part is skipped when the weapon has no such component.
            _currentWeaponAnimator?.Play(ShotAnimationName);
            _currentWeaponShotFlashHolder?.ShotFlashStart();
        }
    }
}
