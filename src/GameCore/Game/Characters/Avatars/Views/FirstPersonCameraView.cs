/*
 * Controls the first-person camera holder's pitch and the main camera's field of view, offset,
 * parent, near plane and firing kick from binder commands. SetAimDirection pitches through a
 * clamped TransformRotator, and SetRotation overwrites that pitch directly. LateUpdate eases the
 * field of view toward its target, but only after SetLateUpdateState(true). ShotUp plays a
 * two-stage coroutine on the main camera's local rotation, and any running kick is cancelled and
 * restored before a new one starts.
 */
using System;
using System.Collections;
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using MVC.Interfaces;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
	public class FirstPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
	{
		private const float FieldOfViewChangeSpeed = 8;

		private bool _activeLateUpdate;
		private float _targetCameraFieldOfView;
		
		private Quaternion _rotation;
		private TransformRotator _transformRotator;
		private IEnumerator _coroutineShotUp;
		private Vector3 _shotUpStartRotation;
		
		/// <summary>
		/// The seconds for the kick out and the return.
		/// </summary>
		private float ShotUpDurationShift = 0.04f;
		private float ShotUpDurationRevers = 0.25f;
		
		/// <summary>
		/// Per-shot kick offsets in degrees are drawn between these vectors' x and y components; z
		/// stays 0.
		/// </summary>
		private Vector3 _shotUpShiftMin = new Vector3(-1, -1, 0);
		private Vector3 _shotUpShiftMax = new Vector3(-4, 1, 0);

		private IBinder<ECameraLogicUnit> _binder;

		private void Awake()
		{
			// The rotator pitches around negative x and is clamped to the controller's angle
			// limits.
			_transformRotator = new TransformRotator(transform, -Vector3.right, true);
			_transformRotator.SetClamp(AvatarCameraController.MinYAngle, AvatarCameraController.MaxYAngle);
			
			// The starting target equals the current field of view, so nothing changes until
			// SetFovParams is called.
			_targetCameraFieldOfView = Camera.main.fieldOfView;
		}

		public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection, SetAimDirection);
			_binder.AddListenerVector3(ECameraLogicUnit.SetRotation, SetRotation);
			_binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
			
			_binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
			_binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
			_binder.AddListenerObject(ECameraLogicUnit.GetRotationFromView, GetRotationFromView);
			_binder.AddListenerObject(ECameraLogicUnit.ShotUp, ShotUp);
			_binder.AddListenerObject(ECameraLogicUnit.SetNearCamera, SetNearCamera);			
		}
		
		private void ShotUp(object someObject)
		{
			var shakePoint = new Vector2(UnityEngine.Random.Range(_shotUpShiftMin.x, _shotUpShiftMax.x),
				UnityEngine.Random.Range(_shotUpShiftMin.y, _shotUpShiftMax.y)); ;

			if (_coroutineShotUp != null)
			{
				StopCoroutine(_coroutineShotUp);
				// Restoring the saved start rotation keeps repeated shots from stacking their
				// offsets.
				Camera.main.transform.localRotation = Quaternion.Euler(_shotUpStartRotation);
			}
			
			// The callback clears the handle so a finished kick is not restored again.
			_coroutineShotUp = ShotUpCoroutine(shakePoint, () => { _coroutineShotUp = null; });
			StartCoroutine(_coroutineShotUp);
		}

		private IEnumerator ShotUpCoroutine(Vector3 shutUpShift, Action onComplited)
		{
			var startPosition = Camera.main.transform.localRotation.eulerAngles;
			_shotUpStartRotation = startPosition;
			var shiftPosition = startPosition + shutUpShift;

			yield return ShotUpShiftCoroutine(startPosition, shiftPosition, ShotUpDurationShift);
			
			yield return ShotUpReverseCoroutine(shiftPosition, startPosition, ShotUpDurationRevers);

			onComplited?.Invoke();
		}

		private IEnumerator ShotUpShiftCoroutine(Vector3 from, Vector3 to, float duration)
		{
			var counterTime = 0f;

			while (counterTime < duration)
			{
				// Time can overshoot the duration on the last frame; Vector3.Lerp clamps t, so the
				// target is reached exactly.
				var delta = (counterTime += Time.deltaTime) / duration;
				Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, delta));

				yield return null;
			}
		}

		private IEnumerator ShotUpReverseCoroutine(Vector3 from, Vector3 to, float duration)
		{
			var counterTime = 0f;

			while (counterTime < duration)
			{
				// Called with from=shifted and to=start, so the rotation eases back quadratically.
				// Halfway through, delta is 0.5 and a quarter of the kick remains.
				var delta = 1f - (counterTime += Time.deltaTime) / duration;
				Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(to, from, delta * delta));

				yield return null;
			}
		}

		private void SetFovParams(Vector2 vector2)
		{
			// x is the target field of view, and y is the camera's local height under its parent.
			_targetCameraFieldOfView = vector2.x;
			Camera.main.transform.localPosition = new Vector3(0, vector2.y, 0);
		}

		private void SetLateUpdateState(object someObject)
		{
			_activeLateUpdate = (bool) someObject;

			if (_activeLateUpdate)
			{
				// Re-entering the active state recentres the holder and reapplies the last stored
				// pitch.
				transform.localPosition = Vector3.zero;
				transform.localRotation = _rotation;
			}
		}

		private void SetCameraParent(object someObject)
		{
			var parentTransform = (Transform)someObject;
			Camera.main.transform.SetParent(parentTransform);
		}

		private void SetAimDirection(Vector2 direction)
		{
			_rotation = _transformRotator.Rotate(direction.y);
			transform.localRotation = _rotation;
		}
		
		private void SetRotation(Vector3 eulerAngles)
		{
			// Only the pitch is kept, and it replaces the rotator's result.
			_rotation = Quaternion.Euler(new Vector3(eulerAngles.x, 0, 0));
			transform.localRotation = _rotation;
			
			_transformRotator.UpdateAngles();
		}

		private void GetRotationFromView(object someObject)
		{
			// The answer uses the same key and carries world-space Euler angles.
			_binder.InvokeEvent(ECameraLogicUnit.GetRotationFromView, transform.eulerAngles);
		}

		private void SetNearCamera(object someObject)
		{
			var value = (float)someObject;
			Camera.main.nearClipPlane = value;
		}

		private void LateUpdate()
		{
			if (!_activeLateUpdate) return;
			
			if (Camera.main.fieldOfView != _targetCameraFieldOfView)
			{
				// The step is deltaTime*8, so at 60 fps about 13% of the gap closes each frame.
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, Time.deltaTime * FieldOfViewChangeSpeed);
		}
	}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
