/*
 * Unity view that applies lobby avatar animation events to the Animator on the same GameObject and
 * pins both hands to the current weapon through inverse kinematics. Awake caches the Animator, the
 * transform points and the two hand bones. OnWeaponChange then finds the WeaponHandPoints of the
 * newly attached weapon, and OnAnimatorIK reads them on each IK pass. Trigger and bool parameters
 * are addressed by the EAnimationType name, so the Animator must define parameters with those
 * exact names.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Lobby.LobbyAvatarAnimationController.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarAnimationController.Views
{
    public class LobbyAvatarAnimationView : MonoBehaviour, IView<ELobbyAvatarAnimationLogicUnit>
    {
        /// <summary>
        /// Animator layer whose weight is set to 1 for the armed rifle state and set to 0 on death.
        /// </summary>
        private const int UpperLayerIndex = 1;
        
        private Animator _animator;
        private AvatarTransformPoints _avatarTransformPoints;
        private WeaponHandPoints _weaponHandPoints;

        private Transform _leftHandTransform;
        private Transform _rightHandTransform;

        private IBinder<ELobbyAvatarAnimationLogicUnit> _binder;


        public void BinderInitialize(IBinder<ELobbyAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ELobbyAvatarAnimationLogicUnit.OnWeaponChange, OnWeaponChange);
            _binder.AddListenerObject(ELobbyAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
            _binder.AddListenerObject(ELobbyAvatarAnimationLogicUnit.SetAnimationState, SetAnimationState);
        }

        #region MonoBehaviour functions
        
        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _avatarTransformPoints = GetComponent<AvatarTransformPoints>();

            // GetBoneTransform needs a humanoid Animator. These bones are the starting points for
            // the hand rotations in OnAnimatorIK.
            _leftHandTransform = _animator.GetBoneTransform(HumanBodyBones.LeftHand);
            _rightHandTransform = _animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        #endregion
        
        
        private void OnWeaponChange(object someObject)
        {
            // Searches the first-person pivot first and falls back to the third-person pivot,
            // which is where the lobby avatar controller parents the weapon.
            _weaponHandPoints = _avatarTransformPoints.FirstPersonWeaponPivot.GetComponentInChildren<WeaponHandPoints>() ??
                          _avatarTransformPoints.ThirdPersonWeaponPivot.GetComponentInChildren<WeaponHandPoints>();
        }

        /// <summary>
        /// Unity calls this for each layer that has an IK pass, and the layer index is ignored.
        /// Until a weapon has been found, no IK goals are set.
        /// </summary>
        private void OnAnimatorIK(int layerIndex)
        {
            if (_weaponHandPoints != null)
            {
                _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
                
                _animator.SetIKPosition(AvatarIKGoal.LeftHand, _weaponHandPoints.LeftHandPoint.position);
                _animator.SetIKPosition(AvatarIKGoal.RightHand, _weaponHandPoints.RightHandPoint.position);
                
                _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
                _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
                
                // Each hand is turned to face from its current bone position toward its target
                // point on the weapon.
                _animator.SetIKRotation(AvatarIKGoal.LeftHand, 
                    Quaternion.LookRotation(_weaponHandPoints.LeftHandPoint.position - _leftHandTransform.position));
                
                _animator.SetIKRotation(AvatarIKGoal.RightHand, 
                    Quaternion.LookRotation(_weaponHandPoints.RightHandPoint.position - _rightHandTransform.position));
            }
        }

        private void SetAnimationState(object someObject)
        {
            var animationState = (KeyValuePair<EAnimationType, bool>) someObject;

            if (animationState.Key == EAnimationType.ArmedRifle)
            {
                // For ArmedRifle, true gives the upper layer weight 1 and false gives 0, before
                // the bool of the same name is set.
                _animator.SetLayerWeight(UpperLayerIndex, animationState.Value ? 1 : 0);
            }

            _animator.SetBool(animationState.Key.ToString(), animationState.Value);
        }

        private void PlayAnimation(object someObject)
        {
            var animationType = (EAnimationType) someObject;
            
            // Die sets the upper layer weight to 0 before its trigger fires; other types only fire
            // their trigger.
            if (animationType == EAnimationType.Die)
            {
                _animator.SetLayerWeight(UpperLayerIndex, 0);
            }

            _animator.SetTrigger(animationType.ToString());
        }

        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }

            _binder?.Dispose();
        }
    }
}
