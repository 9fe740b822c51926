/*
 * Moves and turns the locally controlled avatar's Rigidbody from binder commands and reports its
 * position, rotation, look point and velocity back through the same binder. Commands arrive as
 * listeners registered in BinderInitialize. Update pushes state every frame, and FixedUpdate
 * applies axis movement while the move-update flag is set. Visibility and flashing go through a
 * shared AvatarFlashingAnimation that is stepped in Update.
 */
using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
	public class AvatarControllerLocalView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
	{
		private const float GroundRaycastPointYOffset = 0.5f;
		private const float GroundRaycastLength = 0.5f;

		public bool AvatarVisible { get; private set; } = false;
		
		
		private bool _avatarVisible;
		private bool _fixedUpdateState = true;
		
		private Collider _collider;
		private Vector2 _moveAxisDirection;
		private Rigidbody _rigidbody;

		private SkinnedMeshRenderer[] _visibleGameObject;

		private AvatarFlashingAnimation _avatarFlashingAnimation;
		private IBinder<EAvatarLogicUnit> _binder;

		private void Awake()
		{
			transform.localRotation = Quaternion.identity;
			_rigidbody = GetComponent<Rigidbody>();
			_collider = GetComponent<CapsuleCollider>();
			// Inactive children are included, so renderers that start hidden are still toggled.
			_visibleGameObject = GetComponentsInChildren<SkinnedMeshRenderer>(true);
			_avatarFlashingAnimation = new AvatarFlashingAnimation(this);
		}

		public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
			_binder.AddListenerObject(EAvatarLogicUnit.SetMoveUpdateState, SetMoveUpdateState);
			_binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
			_binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);

			_binder.AddListenerObject(EAvatarLogicUnit.TryJump, TryJump);

			_binder.AddListenerVector2(EAvatarLogicUnit.SetAimDirection, SetAimDirection);
			_binder.AddListenerVector2(EAvatarLogicUnit.SetMoveAxisDirection, SetMoveAxisDirection);
			_binder.AddListenerVector3(EAvatarLogicUnit.LookAtPosition, LookAtPosition);
			_binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
			_binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, SetRotation);
		}

		private void SetMoveUpdateState(object someObject)
		{
			_fixedUpdateState = (bool) someObject;
		}
		
		private void SetVisible(object someObject)
		{
			AvatarVisible = (bool) someObject;
			SetVisibleGameObjectState(AvatarVisible);

			if (!AvatarVisible)
			{
				// Hiding the avatar also stops any running flashing.
				_avatarFlashingAnimation.Stop();
			}
		}
		
		private void SetFlashing(object someObject)
		{
			var time = (float)someObject;
			_avatarFlashingAnimation.Play(time);
		}

		public void SetVisibleGameObjectState(bool isShow)
		{
			// Only renderer.enabled changes; the GameObjects stay active.
			foreach (var item in _visibleGameObject)
			{
				item.enabled = isShow;
			}
		}

		private void SetCollisionState(object someObject)
		{
			var state = (bool) someObject;
			_collider.enabled = state;
			// Collider and gravity are switched together.
			_rigidbody.useGravity = state;
		}

		private void TryJump(object someObject)
		{
			// The ray starts 0.5 above the pivot and is 0.5 long, so it reaches exactly down to
			// pivot height.
			var grounded = Physics.Raycast(transform.position + GroundRaycastPointYOffset * Vector3.up, -Vector3.up, GroundRaycastLength);

			if (grounded)
			{
				// The force payload is cast only when grounded.
				var force = (float)someObject;
				_rigidbody.AddForce(transform.up * force, ForceMode.Impulse);
			}

			// Jumped is always raised with the grounded result, even when no force was applied.
			_binder.InvokeEvent(EAvatarLogicUnit.Jumped, grounded);
		}

		private void SetPosition(Vector3 position)
		{
			transform.position = position;
			// Both are written so the teleport takes effect for the transform and the physics body
			// at once.
			_rigidbody.position = position;
		}

		private void SetMoveAxisDirection(Vector2 direction)
		{
			_moveAxisDirection = direction;
		}

		private void SetAimDirection(Vector2 direction)
		{
			// x is taken as a yaw delta in degrees and added to the current body rotation.
			var rotate = Quaternion.AngleAxis(direction.x, Vector3.up);
			_rigidbody.MoveRotation(_rigidbody.rotation * rotate);
		}

		private void SetRotation(Vector3 eulerAngles)
		{
			// Only the y angle is kept, so the body never pitches or rolls.
			transform.rotation = Quaternion.Euler(new Vector3(0, eulerAngles.y, 0));
		}

		private void LookAtPosition(Vector3 position)
		{
			var rotation = Quaternion.LookRotation(position - transform.position);
			transform.rotation = Quaternion.Euler(0, rotation.eulerAngles.y, 0);
		}

		private void Update()
		{
			if (_binder != null)
			{
				_binder.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
				_binder.InvokeEvent(EAvatarLogicUnit.SetRotation, transform.rotation.eulerAngles);

				// This is the screen centre 100 units in front of the main camera, reported as the
				// look point.
				var screenToWorldPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 100));
				_binder.InvokeEvent(EAvatarLogicUnit.SetLookPoint, screenToWorldPoint);
			}
			
			_avatarFlashingAnimation.Update(Time.deltaTime);
		}

		private void FixedUpdate()
		{
			if (_fixedUpdateState)
			{
				// Axis x runs along the body's right and y along its forward. Inside FixedUpdate,
				// deltaTime is the fixed step, so axis (0, 4) at 0.02 moves 0.08 forward per step.
				var velocity = transform.right * _moveAxisDirection.x + transform.forward * _moveAxisDirection.y;
				var position = _rigidbody.position + velocity * Time.deltaTime;
			
				_rigidbody.MovePosition(position);
				_binder.InvokeEvent(EAvatarLogicUnit.SetVelocity, velocity);
			}
		}

		public void OnDestroy()
		{
			// The notification is sent before the binder is disposed.
			_binder?.InvokeEvent(EAvatarLogicUnit.DestroyByView, null);
			_binder?.Dispose();
		}
	}
}
