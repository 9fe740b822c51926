/*
 * Drives a bot avatar's Unity objects from logic commands and reports the avatar's actual pose
 * back to the logic. BinderInitialize registers one handler per command, and these handlers move
 * the transform, rigidbody and nav mesh agent, toggle renderers and start or stop flashing. While
 * a binder is set, Update sends back position, rotation, agent velocity and local move direction
 * every frame. Awake caches the components that every handler uses, so it must run before any
 * binder event arrives. Destroying the GameObject disposes the binder.
 */
using System;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.Avatars.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;

namespace GameCore.Game.Characters.Bots.Avatars.Views {
	public class BotAvatarControllerView : MonoBehaviour, IAvatarControllerView, IView<EBotAvatarControllerLogicUnit> {
		public bool AvatarVisible { get; private set; }
		private Vector3 _targetPosition;
		private Collider _collider;
		private Rigidbody _rigidbody;
		private NavMeshAgent _navMeshAgent;
		/// <summary>
		/// Holds every skinned mesh renderer under the avatar, including inactive ones, so
		/// visibility toggles them all together.
		/// </summary>
		private SkinnedMeshRenderer[] _visibleGameObject;
		private AvatarFlashingAnimation _avatarFlashingAnimation;
		private IBinder<EBotAvatarControllerLogicUnit> _binder;
		private Vector3? _navMeshDistanation;

		private void Awake() {
			transform.localRotation = Quaternion.identity;
			_rigidbody = GetComponent<Rigidbody>();
			_collider = GetComponent<CapsuleCollider>();
			_visibleGameObject = GetComponentsInChildren<SkinnedMeshRenderer>(true);
			_navMeshAgent = GetComponent<NavMeshAgent>();
			// The agent stays off until SetNavMeshAgentState(true) turns it on, and it never turns
			// the transform, so only SetRotation controls facing.
			_navMeshAgent.enabled = false;
			_navMeshAgent.updateRotation = false;
			_targetPosition = Vector3.zero;
			_avatarFlashingAnimation = new AvatarFlashingAnimation(this);
		}

		public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder) {
			_binder = binder;
			_binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPosition, SetPosition);
			_binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotation, SetRotation);
			_binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocity, SetVelocity);
			_binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, SetMoveTargetPosition);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.TryJump, TryJump);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetCollisionState, SetCollisionState);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetMoveState, SetMoveState);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetNavMeshAgentState, SetNavMeshAgentState);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetVisible, SetVisible);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetFlashing, SetFlashing);
			_binder.AddListenerObject(EBotAvatarControllerLogicUnit.Destroy, Destroy);
		}

		/// <summary>
		/// Both the transform and the rigidbody are written, so the physics body and the rendered
		/// object agree within the same frame.
		/// </summary>
		private void SetPosition(Vector3 position) {
			transform.position = position;
			_rigidbody.position = position;
		}

		private void SetRotation(Vector3 rotation) {
			transform.rotation = Quaternion.Euler(rotation);
			_rigidbody.rotation = transform.rotation;
		}

		private void SetVelocity(Vector3 velocity) {
			_rigidbody.velocity = velocity;
		}

		/// <summary>
		/// The target is kept for TryJump's direction, and SetDestination needs the agent enabled
		/// and placed on a nav mesh.
		/// </summary>
		private void SetMoveTargetPosition(Vector3 position) {
			_targetPosition = position;
			_navMeshAgent.SetDestination(position);
		}

		/// <summary>
		/// The jump fires only when a ray 0.5 units down from the pivot hits something, and the
		/// payload must be a boxed float. Velocity is zeroed so the impulse replaces the current
		/// motion. For a target straight ahead, up (0,1,0) plus direction (0,0,1) gives (0,1,1)
		/// times power, a 45-degree launch about 1.41 times the power.
		/// </summary>
		private void TryJump(object someObject) {
			if (Physics.Raycast(transform.position, Vector3.down, 0.5f)) {
				var jumpPower = (float) someObject;
				var direction = (_targetPosition - transform.position).normalized;
				_rigidbody.velocity = Vector3.zero;
				_rigidbody.AddForce((transform.up + direction) * jumpPower, ForceMode.Impulse);
			}
		}

		private void SetMoveState(object someObject) {
			var state = (bool) someObject;
			_navMeshAgent.isStopped = !state;
		}

		/// <summary>
		/// Gravity is tied to the collider, so with collisions off the body does not drop with
		/// nothing to stop it.
		/// </summary>
		private void SetCollisionState(object someObject) {
			var state = (bool) someObject;
			_collider.enabled = state;
			_rigidbody.useGravity = state;
		}

		private void SetNavMeshAgentState(object someObject) {
			var state = (bool) someObject;
			_navMeshAgent.enabled = state;
		}

		/// <summary>
		/// Hiding also stops any running flashing, while showing the avatar does not restart it.
		/// </summary>
		private void SetVisible(object someObject) {
			AvatarVisible = (bool) someObject;
			SetVisibleGameObjectState(AvatarVisible);
			if (AvatarVisible == false) {
				_avatarFlashingAnimation.Stop();
			}
		}

		private void SetFlashing(object someObject) {
			var playTime = (float) someObject;
			_avatarFlashingAnimation.Play(playTime);
		}

		public void SetVisibleGameObjectState(bool isShow) {
			foreach (var renderer in _visibleGameObject) {
				renderer.enabled = isShow;
			}
		}

		/// <summary>
		/// Velocity is sent only while the agent is active. InverseTransformDirection turns world
		/// agent velocity into avatar-local space, so an avatar with yaw 90 moving along world +X
		/// reports (0,0,speed), which is straight forward.
		/// </summary>
		private void Update() {
			if (_binder != null) {
				_binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPositionFromView, transform.position);
				_binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotationFromView, transform.rotation.eulerAngles);
				if (_navMeshAgent.isActiveAndEnabled) {
					_binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocityFromView, _navMeshAgent.velocity);
				}

				var moveDirection = transform.InverseTransformDirection(_navMeshAgent.velocity);
				_binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, moveDirection);
			}

			_avatarFlashingAnimation.Update(Time.deltaTime);
		}

		private void Destroy(object someObject) {
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// This also runs when the Destroy command removes the GameObject, so the binder is
		/// released on every destruction path.
		/// </summary>
		public void OnDestroy() {
			if (_binder != null) {
				_binder.Dispose();
			}
		}
	}
}
