/*
 * A MonoBehaviour view that carries out weapon commands sent through an EWeaponLogicUnit binder.
 * Awake reads the bullet spawn point and the hands object from the WeaponPoints component on the
 * same GameObject. BinderInitialize subscribes the handlers, and SetDependeces supplies the pool
 * that the hit-effect and Destroy handlers use. Each handler casts its object payload, so the
 * sender must pass a bool for the visibility units and a Transform for SetParent.
 */
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Views
{
	public class RemoteWeaponDefaultView : MonoBehaviour, IView<EWeaponLogicUnit>
	{
		private const string BloodFxName = "BloodFX";
		private const string GroundFxName = "GroundFX";
		
		public Transform SpawnBulletPoint;

		private IBinder<EWeaponLogicUnit> _binder;
		
		private IPoolWrapper _poolWrapper;
		private Quaternion _originalRotation;

		private GameObject _hands;
		
		private void Awake()
		{
			var weaponPoints = GetComponent<WeaponPoints>();
			// Awake overwrites any SpawnBulletPoint assigned in the inspector.
			SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
			_hands = weaponPoints.GetHands();
		}

		public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
			_binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
			_binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
			_binder.AddListenerVector3(EWeaponLogicUnit.ShowBloodFx, ShowBloodFx);
			_binder.AddListenerVector3(EWeaponLogicUnit.ShowGroundFx, ShowGroundFx);
			_binder.AddListenerObject(EWeaponLogicUnit.Destroy, Destroy);
		}

		public void SetDependeces(IPoolWrapper poolWrapper)
		{
			// The pool is used without a null check, so this must be called before any effect or
			// Destroy message arrives.
			_poolWrapper = poolWrapper;
		}

		private void SetVisible(object someObject)
		{
			var visible = (bool)someObject;
			gameObject.SetActive(visible);
		}

		private void SetVisibleHands(object someObject)
		{
			var visible = (bool) someObject;
			_hands.SetActive(visible);
		}
		
		private void SetParent(object someObject)
		{
			var parent = (Transform) someObject;
			transform.SetParent(parent);
			// Setting the world position and a zero local rotation snaps the weapon exactly onto
			// the parent's origin and orientation.
			transform.position = parent.position;
			transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		private void ShowBloodFx(Vector3 position)
		{
			// The effect faces along the spawn point's local X (right) axis, whatever surface was
			// hit.
			_poolWrapper.Spawn(BloodFxName, position, Quaternion.LookRotation(SpawnBulletPoint.right));
		}

		private void ShowGroundFx(Vector3 position)
		{
			_poolWrapper.Spawn(GroundFxName, position, Quaternion.LookRotation(SpawnBulletPoint.right));
		}
		
		private void Destroy(object someObject)
		{
			// Only this component is removed, and Unity defers that to the end of the frame, so
			// the binder is disposed and the GameObject is returned to the pool afterward.
			UnityEngine.Object.Destroy(this);
			_binder?.Dispose();
			_poolWrapper.Despawn(gameObject);
		}
		
		public void OnDestroy()
		{
			_binder?.Dispose();
		}

		private void OnApplicationQuit()
		{
			_binder?.Dispose();
		}
	}
}
