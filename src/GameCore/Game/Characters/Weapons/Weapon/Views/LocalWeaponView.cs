/*
 * Drives the scene object of a non-default weapon for a local or bot owner, and launches its
 * bullets. It handles visibility, hands, hand material and parenting like the default view. Its
 * other jobs are reload broadcast, look-at turning and two kinds of shot. A weapon-direction shot
 * launches along the bullet point's forward. A camera-direction shot raycasts from the camera
 * through the stored viewport point and aims at the hit if it lies within 35 degrees of the
 * barrel. Before launching locally, that shot sends the same start point and direction to other
 * clients. The viewport point arrives separately and stays until it is replaced.
 */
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
    public class LocalWeaponView : MonoBehaviour, IView<EWeaponLogicUnit>
    {
        private const string RpcOnPlayerReloadName = "OnPlayerReload";
        private const string RpcOnWeaponShotName = "OnWeaponShot";
        /// <summary>
        /// Objects on this layer are excluded from the aim raycast.
        /// </summary>
        private const string LayerToIgnoreName = "Invisible Obstacle";

        /// <summary>
        /// In degrees. If the camera target needs more turn than this from the bullet point's
        /// forward, the shot goes straight along forward.
        /// </summary>
        private const float MaxAngleBetweenWeaponAndCamera = 35f;
        
        /// <summary>
        /// Used only when the aim ray hits nothing: the shot heads for the point this far along the
        /// camera ray.
        /// </summary>
        public float MaxDistanceToTarget = 10000f;
        public Transform SpawnBulletPoint;
        
        /// <summary>
        /// Stays (0,0) until SetViewportShotValues arrives, and viewport (0,0) is the bottom-left
        /// corner of the screen.
        /// </summary>
        private Vector2 _viewportToShot;
        private GameObject _hands;
        private Transform _rotateTransform;
        private TransformRotator _transformRotator;
        private INetworkRPCController _rpcController;
        private IPoolWrapper _poolWrapper;
        private ShotFlashHolder _shotFlashHolder;
        private SkinnedMeshRenderer _handsMeshRenderer;
        
        private IBinder<EWeaponLogicUnit> _binder;
        
        private void Awake()
        {
            var weaponPoints = GetComponent<WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
            _shotFlashHolder = GetComponent<ShotFlashHolder>();
            _handsMeshRenderer = _hands.GetComponent<SkinnedMeshRenderer>();
        }

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponLogicUnit.Reload, Reload);
            _binder.AddListenerObject(EWeaponLogicUnit.SetHandsMaterial, SetHandsMaterial);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerObject(EWeaponLogicUnit.SetRpcController, SetNetworkRPCController);
            _binder.AddListenerVector2(EWeaponLogicUnit.SetViewportShotValues, SetViewportValues);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToCameraDirection, ShotToCameraDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToWeaponDirection, ShotToWeaponDirection);
            _binder.AddListenerVector3(EWeaponLogicUnit.SetLookAtPosition, SetLookAtPosition);
            _binder.AddListenerObject(EWeaponLogicUnit.Destroy, Destroy);
        }

        private void Reload(object someObject)
        {
            // Reload only tells other clients; it does nothing locally, and nothing is sent when
            // no RPC controller is set.
            if (_rpcController == null) return;
            _rpcController.RPC(RpcOnPlayerReloadName, ERPCTargets.Others);
        }

        private void SetVisibleHands(object someObject)
        {
            // The payload must be a boxed bool, or the unboxing throws.
            var value = (bool) someObject;
            _hands.SetActive(value);
        }
        
        private void SetHandsMaterial(object someObject)
        {
            // A payload that isn't a Material becomes null through the as-cast.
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
        
        /// <summary>
        /// Depends on SetRotateObject having set _rotateTransform and _transformRotator, which the
        /// factory does right after adding this component. The bullet point and the rotate
        /// transform both turn to face the position.
        /// </summary>
        private void SetLookAtPosition(Vector3 position)
        {
            SpawnBulletPoint.LookAt(position);
            _rotateTransform.LookAt(position);
            _transformRotator.UpdateAngles();
        }

        private void LerpLookAt(Transform targetTransform, Vector3 position, float speed)
        {
            Vector3 targetDirection = position - targetTransform.position;
            Quaternion rotation = Quaternion.LookRotation(targetTransform.forward, targetDirection);
            targetTransform.rotation = Quaternion.Lerp(targetTransform.rotation, rotation, Time.deltaTime * speed);
        }

        public void SetRotateObject(Transform rotateTransform)
        {
            _rotateTransform = rotateTransform;
            _transformRotator = new TransformRotator(rotateTransform, -Vector3.right, true);
            // Same axis and -30 to 15 clamp as in the default view.
            _transformRotator.SetClamp(-30f, 15f);
        }

        private void SetParent(object someObject)
        {
            var parent = (Transform) someObject;
            transform.SetParent(parent);
            // Takes the parent's world position and orientation.
            transform.position = parent.position;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void SetViewportValues(Vector2 values)
        {
            _viewportToShot = values;
        }
        
        //Shot
        private void ShotToWeaponDirection(object someObject)
        {
            var bullet = (IBullet) someObject;
            // The dispersion vector is added to the unit forward without normalizing. For example,
            // forward (0,0,1) plus dispersion (0.05,0,0) gives (0.05,0,1).
            var direction = SpawnBulletPoint.forward + bullet.Dispersion;
            bullet.InitializationView(SpawnBulletPoint.position, direction, PhotonNetwork.time);
            // The flash is optional; without a ShotFlashHolder the bullet still launches.
            if (_shotFlashHolder == null) return;
            _shotFlashHolder.ShotFlashStart();
        }
        
        private void ShotToCameraDirection(object someObject)
        {
            // The ray goes through the stored viewport point. Its origin is then moved one unit
            // ahead of the camera along the camera's forward, while its direction stays the same.
            var ray = Camera.main.ViewportPointToRay(new Vector3(_viewportToShot.x, _viewportToShot.y));
            ray.origin = Camera.main.transform.position + Camera.main.transform.forward;
            // Masks in every layer except the ignored one. If that layer name doesn't exist,
            // NameToLayer gives -1, and 1 << -1 in C# is 1 << 31, so layer 31 is excluded instead.
            int layerMask = ~(1 << LayerMask.NameToLayer(LayerToIgnoreName));
            Vector3 direction;
            // On a hit, the direction points from the bullet point to the hit point. For example,
            // if the hit lies 40 degrees off the barrel, which exceeds 35, the direction falls
            // back to the bullet point's forward.
            if (Physics.Raycast(ray, out var raycastHit, Mathf.Infinity, layerMask))
            {
                direction = (raycastHit.point - SpawnBulletPoint.position).normalized;
                if (Vector3.Angle(SpawnBulletPoint.forward, direction) > MaxAngleBetweenWeaponAndCamera)
                    direction = SpawnBulletPoint.forward;
            }
            else
            {
                // With no hit, the shot aims at the point MaxDistanceToTarget units along the
                // camera ray.
                direction = (ray.GetPoint(MaxDistanceToTarget) - SpawnBulletPoint.position).normalized;
            }
            var bullet = (IBullet) someObject;
            // Dispersion is added after aiming and before the RPC, so other clients receive the
            // same spread direction that the local bullet uses.
            direction += bullet.Dispersion;
            // Owners without an RPC controller, such as bots, skip the broadcast but still fire
            // locally.
            if (_rpcController != null)
            {
                object[] parameters = new object[3];
                parameters[0] = SpawnBulletPoint.position;
                parameters[1] = direction;
                parameters[2] = PhotonNetwork.time;
                _rpcController.RPC(RpcOnWeaponShotName, ERPCTargets.Others, parameters);    
            }

            if (_shotFlashHolder != null)
                _shotFlashHolder.ShotFlashStart();
            bullet.InitializationView(SpawnBulletPoint.position, direction, PhotonNetwork.time);
        }
        
        /// <summary>
        /// Removes only this component and returns the object to the pool. This lets a later weapon
        /// from the same pooled object add a fresh view.
        /// </summary>
        private void Destroy(object someObject)
        {
            UnityEngine.Object.Destroy(this);
            if (_binder != null)
                _binder.Dispose();
            _poolWrapper.Despawn(gameObject);
        }

        public void OnDestroy()
        {
            if (_binder == null) return;
            _binder.Dispose();
        }

        /// <summary>
        /// Disposes the binder when the application quits as well.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (_binder == null) return;
            _binder.Dispose();
        }
    }
}
