/*
 * Drives the scene object of a Default-type weapon for a local or bot owner. It reacts to commands
 * raised on a binder under EWeaponLogicUnit ids. These commands toggle the object and the hands,
 * swap the hand material, reparent the weapon and spawn pooled blood and ground effects. No bullet
 * is launched here: a camera-direction shot only tells the other clients, through RPC, the bullet
 * point's position and forward and the network time. Awake caches its parts from WeaponPoints, and
 * the factory must call SetDependeces and SetRotateObject before the pool wrapper is needed.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Views
{
    public class LocalWeaponDefaultView : MonoBehaviour, IView<EWeaponLogicUnit>
    {
        /// <summary>
        /// Passed as the RPC name sent to other clients on a shot.
        /// </summary>
        private const string RpcOnWeaponShotName = "OnWeaponShot";

        /// <summary>
        /// Pool keys for the hit effects spawned by ShowBloodFx and ShowGroundFx.
        /// </summary>
        private const string BloodFxName = "BloodFX";
        private const string GroundFxName = "GroundFX";
        
        public Transform SpawnBulletPoint;
        
        private GameObject _hands;
        private TransformRotator _transformRotator;
        private IPoolWrapper _poolWrapper;
        private INetworkRPCController _rpcController;
        private SkinnedMeshRenderer _handsMeshRenderer;
        
        private IBinder<EWeaponLogicUnit> _binder;

        /// <summary>
        /// Each object listener casts its payload inside the handler, so a payload of the wrong
        /// type fails there and not here. The two Fx events carry a Vector3 position.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.SetHandsMaterial, SetHandsMaterial);
            _binder.AddListenerObject(EWeaponLogicUnit.SetRpcController, SetNetworkRPCController);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToCameraDirection, ShotToCameraDirection);
            // The reply to this query is raised back on the same GetSpawnBulletPointFromView id.
            _binder.AddListenerObject(EWeaponLogicUnit.GetSpawnBulletPointFromView, GetSpawnBulletPoint);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowBloodFx, ShowBloodFx);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowGroundFx, ShowGroundFx);
            _binder.AddListenerObject(EWeaponLogicUnit.Destroy, Destroy);
        }
        
        /// <summary>
        /// Needs a WeaponPoints component on the same object and a SkinnedMeshRenderer on its hands
        /// object, or the GetComponent calls return null.
        /// </summary>
        private void Awake()
        {
            var weaponPoints = GetComponent<WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
            _handsMeshRenderer = _hands.GetComponent<SkinnedMeshRenderer>();
        }
        
        private void SetVisibleHands(object someObject)
        {
            // The payload must be a boxed bool; unboxing anything else throws
            // InvalidCastException.
            var value = (bool) someObject;
            _hands.SetActive(value);
        }
        
        private void SetHandsMaterial(object someObject)
        {
            // A payload that isn't a Material becomes null through the as-cast and is assigned as
            // null.
            var material = someObject as Material;
            _handsMeshRenderer.material = material;
        }

        public void SetDependeces(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
        }

        private void SetNetworkRPCController(object someObject)
        {
            _rpcController = (INetworkRPCController) someObject;
        }
        
        private void SetVisible(object someObject)
        {
            gameObject.SetActive((bool) someObject);
        }

        public void SetRotateObject(Transform rotateTransform)
        {
            // Rotates about the negative right axis, with the angle clamped between -30 and 15.
            _transformRotator = new TransformRotator(rotateTransform, -Vector3.right, true);
            _transformRotator.SetClamp(-30f, 15f);
        }

        private void SetParent(object someObject)
        {
            var parent = (Transform) someObject;
            transform.SetParent(parent);
            // Snaps the world position to the parent and clears the local rotation, so the weapon
            // takes the parent's orientation.
            transform.position = parent.position;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        
        private void ShotToCameraDirection(object someObject)
        {
            // With no RPC controller, as for bots and non-player owners, nothing is sent.
            if (_rpcController == null) return;
            object[] parameters = new object[3];
            parameters[0] = SpawnBulletPoint.position;
            parameters[1] = SpawnBulletPoint.forward;
            parameters[2] = PhotonNetwork.time;
            _rpcController.RPC(RpcOnWeaponShotName, ERPCTargets.Others, parameters);
        }
        
        private void GetSpawnBulletPoint(object someObject)
        {
            // The key is the world position and the value is the forward direction of the spawn
            // point.
            var spawnData = new KeyValuePair<Vector3, Vector3>(SpawnBulletPoint.position, SpawnBulletPoint.forward);
            _binder.InvokeEvent(EWeaponLogicUnit.GetSpawnBulletPointFromView, spawnData);
        }

        private void ShowBloodFx(Vector3 position)
        {
            // The effect faces back along the bullet point's forward and is spawned with no
            // parent.
            _poolWrapper.Spawn(BloodFxName, position,
                Quaternion.LookRotation(-SpawnBulletPoint.forward),
                null);
        }

        private void ShowGroundFx(Vector3 position)
        {
            _poolWrapper.Spawn(GroundFxName, position,
                Quaternion.LookRotation(-SpawnBulletPoint.forward),
                null);
        }

        /// <summary>
        /// Removes only this component, disposes the binder and returns the whole object to the
        /// pool, so the pooled object can take a fresh view later. Unity destroys the component at
        /// the end of the frame, so the lines after Destroy(this) still run.
        /// </summary>
        private void Destroy(object someObject)
        {
            UnityEngine.Object.Destroy(this);
            if (_binder != null)
                _binder.Dispose();
            _poolWrapper.Despawn(gameObject);
        }

        /// <summary>
        /// Disposes the binder when the component goes away by any route, including the Destroy
        /// handler above.
        /// </summary>
        public void OnDestroy()
        {
            if (_binder == null) return;
            _binder.Dispose();
        }
    }
}
