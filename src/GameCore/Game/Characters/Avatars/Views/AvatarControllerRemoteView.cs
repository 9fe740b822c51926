/*
 * Drives a remotely controlled avatar's Unity object from binder messages. BinderInitialize
 * registers handlers for position, visibility, flashing and collision updates, which rely on
 * components cached in Awake. Each physics step eases the rigidbody toward the last received
 * position and reports the result back through the binder. On destruction it notifies the binder,
 * then disposes it.
 */
using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
	public class AvatarControllerRemoteView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
	{
		public bool AvatarVisible { get; private set; } = false;
		
		private Vector2 _moveDirection;
		private Vector3 _position;
		
		private Collider _collider;
		private Rigidbody _rigidbody;
		private GameObject _visibleGameObject;
		private AvatarFlashingAnimation _avatarFlashingAnimation;
		private IBinder<EAvatarLogicUnit> _binder;

		private void Awake()
		{
			transform.localRotation = Quaternion.identity;
			_rigidbody = GetComponent<Rigidbody>();
			_collider = GetComponent<CapsuleCollider>();
			_visibleGameObject = GetComponentInChildren<SkinnedMeshRenderer>(true).gameObject;
			_avatarFlashingAnimation = new AvatarFlashingAnimation(this);
		}
		
		public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
			_binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
			_binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);
			
			_binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
		}

		private void SetPosition(Vector3 position)
		{
			// Jumps of 5 units or more snap instantly instead of being smoothed; from (0,0,0), a
			// target of (6,0,0) teleports, while (3,0,0) only updates the target.
			if (Vector3.Distance(position, _position) >= 5)
			{
				transform.position = position;	
				_rigidbody.position = position;
			}
			
			_position = position;
		}

		private void SetVisible(object someObject)
		{
			// The payload must be a boxed bool; any other type throws InvalidCastException.
			AvatarVisible = (bool) someObject;
			SetVisibleGameObjectState(AvatarVisible);

			if (!AvatarVisible)
			{
				_avatarFlashingAnimation.Stop();
			}
		}
		
		private void SetFlashing(object someObject)
		{
			var time = (float)someObject;
			_avatarFlashingAnimation.Play(time);
		}
		
		private void SetCollisionState(object someObject)
		{
			var state = (bool) someObject;
			_collider.enabled = state;
			// Gravity follows the collider, so a body with collisions off is not pulled down.
			_rigidbody.useGravity = state;
		}

		public void SetVisibleGameObjectState(bool isShow)
		{
			_visibleGameObject.SetActive(isShow);
		}
	
		private void Update()
		{
			_avatarFlashingAnimation.Update(Time.deltaTime);
		}

		private void FixedUpdate()
		{
			// Covers 10*fixedDeltaTime of the remaining gap each step; at 0.02 s that is 20%.
			_rigidbody.position = Vector3.Lerp(_rigidbody.position, _position, Time.fixedDeltaTime * 10);
			
			_binder?.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
		}

		public void OnDestroy()
		{
			// The event is sent before Dispose so the binder can still deliver it.
			_binder?.InvokeEvent(EAvatarLogicUnit.DestroyByView, null);
			_binder?.Dispose();
		}
	}
}
