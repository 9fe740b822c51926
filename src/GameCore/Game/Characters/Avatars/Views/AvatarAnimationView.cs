/*
 * Drives a humanoid Animator from binder messages. Movement direction feeds two blend parameters
 * every frame, animation requests become triggers and bools, and a look point plus weapon hand
 * points steer head and hand IK. BinderInitialize must run before any message arrives, and hand IK
 * stays off until a weapon change finds hand points.
 */
using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
	public class AvatarAnimationView : MonoBehaviour, IView<EAvatarAnimationLogicUnit>
	{
		/// <summary>
		/// Both strings must match float parameter names in the Animator controller exactly.
		/// </summary>
		private const string DirectionName = "Direction (VelX)";
		private const string VelocityName = "Speed (VelY)";
		private const float VelocityLerpValue = 5;
		/// <summary>
		/// Layer 1 is the layer switched on for the rifle pose and cleared on death.
		/// </summary>
		private const int UpperLayerIndex = 1;

		private float _velocityValue;

		private Vector2 _direction;
		private Vector3 _lookPoint;

		private Animator _animator;

		private Transform _leftHandTransform;
		private Transform _rightHandTransform;

		private Game.Characters.Weapons.Components.WeaponHandPoints _weaponHandPoints;
		private AvatarTransformPoints _avatarTransformPoints;

		private IBinder<EAvatarAnimationLogicUnit> _binder;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			_avatarTransformPoints = GetComponent<AvatarTransformPoints>();

			_leftHandTransform = _animator.GetBoneTransform(HumanBodyBones.LeftHand);
			_rightHandTransform = _animator.GetBoneTransform(HumanBodyBones.RightHand);
		}

		public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(EAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
			_binder.AddListenerVector2(EAvatarAnimationLogicUnit.SetMoveDirection, SetMoveDirection);
			_binder.AddListenerVector3(EAvatarAnimationLogicUnit.SetLookPoint, SetLookPoint);
			_binder.AddListenerObject(EAvatarAnimationLogicUnit.SetAnimationState, SetAnimationState);
			_binder.AddListenerObject(EAvatarAnimationLogicUnit.OnWeaponChange, OnWeaponChange);
		}

		private void OnWeaponChange(object someObject)
		{
			// The first-person pivot is searched first, then the third-person one; a null result
			// turns hand IK off.
			_weaponHandPoints = _avatarTransformPoints.FirstPersonWeaponPivot.GetComponentInChildren<Game.Characters.Weapons.Components.WeaponHandPoints>() ??
			                   _avatarTransformPoints.ThirdPersonWeaponPivot.GetComponentInChildren<Game.Characters.Weapons.Components.WeaponHandPoints>();
		}

		private void SetLookPoint(Vector3 lookPoint)
		{
			_lookPoint = lookPoint;
		}

		/// <summary>
		/// Head look-at always applies, with the body weighted 0.3 and the eyes 0; the hand goals
		/// are set only while hand points exist.
		/// </summary>
		private void OnAnimatorIK(int layerIndex)
		{
			_animator.SetLookAtWeight(1, 0.3f, 1, 0, 0);
			_animator.SetLookAtPosition(_lookPoint);

			if(_weaponHandPoints == null) return;
			
			_animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
			_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);

			_animator.SetIKPosition(AvatarIKGoal.LeftHand, _weaponHandPoints.LeftHandPoint.position);
			_animator.SetIKPosition(AvatarIKGoal.RightHand, _weaponHandPoints.RightHandPoint.position);

			_animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
			_animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

			// Each hand is turned to face along the line from its current bone position to its
			// target point.
			_animator.SetIKRotation(AvatarIKGoal.LeftHand, Quaternion.LookRotation(_weaponHandPoints.LeftHandPoint.position - _leftHandTransform.position));
			_animator.SetIKRotation(AvatarIKGoal.RightHand, Quaternion.LookRotation(_weaponHandPoints.RightHandPoint.position - _rightHandTransform.position));
		}

		private void SetAnimationState(object someObject)
		{
			// The payload must be a KeyValuePair of EAnimationType and bool or the cast throws;
			// the enum name is used as the bool parameter name.
			var animationInfo = (System.Collections.Generic.KeyValuePair<EAnimationType, bool>) someObject;

			if (animationInfo.Key == EAnimationType.ArmedRifle)
			{
				_animator.SetLayerWeight(UpperLayerIndex, animationInfo.Value ? 1 : 0);
			}
			_animator.SetBool(animationInfo.Key.ToString(), animationInfo.Value);
		}

		private void PlayAnimation(object someObject)
		{
			var animationType = (EAnimationType) someObject;

			if (animationType == EAnimationType.Die)
			{
				_animator.SetLayerWeight(UpperLayerIndex, 0);
			}
			
			_animator.SetTrigger(animationType.ToString());
		}

		private void SetMoveDirection(Vector2 direction)
		{
			_direction = direction;
		}

		private void Update()
		{
			// Mostly sideways input uses |x|*2, otherwise y*2 keeps its sign: (0.8, 0.2) gives
			// 1.6, and (0, -1) gives -2.
			var velocity = Mathf.Abs(_direction.y) < 0.5f ? Mathf.Abs(_direction.x) * 2 : _direction.y * 2;
			// With a step of deltaTime*5, about 0.083 at 60 fps, roughly 8% of the gap closes each
			// frame.
			_velocityValue = Mathf.Lerp(_velocityValue, velocity, Time.deltaTime * VelocityLerpValue);

			_animator.SetFloat(DirectionName, _direction.x);
			_animator.SetFloat(VelocityName, _velocityValue);
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
