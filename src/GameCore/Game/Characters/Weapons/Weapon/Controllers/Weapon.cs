/*
 * Drives a ranged weapon's logic: it checks cooldown and magazine state, spawns one bullet per
 * pellet and hands each one to the view as events on an IBinder<EWeaponLogicUnit>. The constructor
 * ties the magazine, animator, aim behavior, dispersion and audio together, wires reload events,
 * and prepares a shot sound only for a local human owner. Callers check GetShootAvailable before a
 * local shot. Remote shots arrive through NetworkShot with the shooter's position, direction and
 * time. BinderInitialize must run before any method that raises a binder event, including a reload
 * start reported by the magazine.
 */
using System;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.AudioController.Interfaces;
using General.TimeProvider.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Controllers
{
    public class Weapon : AbstractInventoryItem, IWeapon
    {
        public Weapon(ICharacter owner, WeaponData weaponData, IInventoryItemData inventoryItemData,
            IBulletFactory bulletFactory, IDispersionBehavior dispersionBehavior, IWeaponMagazine weaponMagazine,
            IWeaponAnimatorController weaponAnimatorController, IWeaponAimBehavior weaponAimBehavior,
            ITimeProvider timeProvider,
            IAudioController audioController) : base(inventoryItemData)
        {
            Owner = owner;
            WeaponData = weaponData;
            WeaponMagazine = weaponMagazine;
            WeaponAnimatorController = weaponAnimatorController;
            AimBehavior = weaponAimBehavior;
            _bulletFactory = bulletFactory;
            _dispersionBehavior = dispersionBehavior;
            _timeProvider = timeProvider;

            _audioController = audioController;

            AimBehavior.SetWeapon(this);
            WeaponMagazine.OnChangeAmmoInvoke();
            // When a reload starts, the view is notified and the reload animation plays. When it
            // is Done, the animator triggers are reset so the animator starts clean after
            // reloading. Other states are ignored.
            WeaponMagazine.OnReload += reloadState =>
            {
                if (reloadState == EReloadState.Start)
                {
                    _binder.InvokeEvent(EWeaponLogicUnit.Reload);
                    WeaponAnimatorController?.Reload();
                }
                else if (reloadState == EReloadState.Done) WeaponAnimatorController?.ResetTriggers();
            };
            
            // Only the locally controlled owner gets extra setup: a pooled shot sound for a human
            // (not a bot), and the IPlayer reference used for the sniper camera kick. Remote
            // copies keep both null, so the later ?. calls skip them.
            if (Owner.IsLocal)
            {
                if (!Owner.IsBot) _shotAudioSource = _audioController.GetAudioSource(WeaponData.SoundShot, 1.0f);
                if (Owner is IPlayer) _player = Owner as IPlayer;
            }
        }

        private readonly IBulletFactory _bulletFactory;
        private readonly ITimeProvider _timeProvider;
        private readonly IDispersionBehavior _dispersionBehavior;
        private readonly IAudioController _audioController;

        public event Action OnShot;

        /// <summary>
        /// Time of the latest local shot, read by GetShootAvailable. It starts at 0, so the first
        /// shot is allowed once Time reaches Cooldown.
        /// </summary>
        private float _lastShotTime;
        private IBinder<EWeaponLogicUnit> _binder;
        private AudioSource _shotAudioSource;
        private IPlayer _player;

        public ICharacter Owner { get; }
        public WeaponData WeaponData { get; }
        public IWeaponAnimatorController WeaponAnimatorController { get; }
        public IWeaponMagazine WeaponMagazine { get; }
        public IWeaponAimBehavior AimBehavior { get; }

        public bool Selected { get; private set; }

        public bool Visible { get; private set; }

        /// <summary>
        /// Must be called before any method that raises a binder event, because _binder stays null
        /// until then.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
        }


        public void SetRotationToPosition(Vector3 position)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetLookAtPosition, position);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisible, visible);
        }

        public void SetVisibleHands(bool visible)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisibleHands, visible);
        }

        public void SetHandsMaterial(Material material)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetHandsMaterial, material);
        }

        public void SetSelectedState(bool state)
        {
            Selected = state;
        }

        public void SetRpcController(INetworkRPCController networkRpcController)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetRpcController, networkRpcController);
        }

        public void SetParent(Transform parentTransform)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetParent, parentTransform);
        }

        public void SetViewportShotValues(Vector2 values)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetViewportShotValues, values);
        }

        /// <summary>
        /// All three must hold: the cooldown has passed, no reload is in progress, and at least one
        /// bullet is left. Example: with Cooldown 0.5 and the last shot at 10.0, this gives false
        /// at 10.4 and true from 10.5.
        /// </summary>
        public bool GetShootAvailable()
        {
            return _timeProvider.Time >= _lastShotTime + WeaponData.Cooldown &&
                   !WeaponMagazine.IsReloading &&
                   WeaponMagazine.TotalBulletCount > 0;
        }

        /// <summary>
        /// Builds one bullet for a local shot. The impact-sound callback is attached only for a
        /// local human owner with an impact sound configured. When a dispersion behavior exists, it
        /// records the shot before the spread is computed, so each pellet both advances and reads
        /// the dispersion.
        /// </summary>
        private IBullet CreateBullet()
        {
            var bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);

            if (Owner.IsLocal && !Owner.IsBot && !string.IsNullOrEmpty(WeaponData.SoundBulletImpact))
            {
                bullet.SetOnCollisionCallback(() =>
                {
                    _audioController.PlayOneSound(WeaponData.SoundBulletImpact, 0.3f);
                });
            }
            
            if (_dispersionBehavior != null)
            {
                _dispersionBehavior.Shoot();
                bullet.Dispersion = _dispersionBehavior.CalculateDispersion();
            }

            return bullet;
        }

        public override void Accept(IInventoryVisitor visitor)
        {
            visitor.VisitWeapon(this);
        }

        /// <summary>
        /// Local shot aimed along the camera: raises OnShot, animates, plays the sound, then spawns
        /// PelletsCount bullets. A PelletsCount of 0 spawns nothing but still consumes ammo.
        /// </summary>
        public void ShotToCameraDirection()
        {
            OnShot?.Invoke();

            WeaponAnimatorController?.Shot();

            _shotAudioSource?.Play();

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);

                // Every pellet stamps the same current time, so the cooldown counts from this shot
                // as a whole.
                _lastShotTime = _timeProvider.Time;

                _binder.InvokeEvent(EWeaponLogicUnit.ShotToCameraDirection, bullet);
            }

            // Removes one round per trigger pull whatever the pellet count: a 6-pellet shot
            // removes one ammo, not six.
            WeaponMagazine.PopAmmo();

            // The camera kick applies only for a local, aiming owner whose current weapon is a
            // sniper, and only when the owner is an IPlayer.
            if (Owner.IsLocal && AimBehavior.AimState && 
                Owner.WeaponsContainer.CurrentWeapon.WeaponData.WeaponType == EWeaponType.Sniper) 
                _player?.AvatarsContainer.AvatarCameraController.ShotUp();
        }

        /// <summary>
        /// Same as ShotToCameraDirection but along the weapon's own direction, with no shot sound
        /// and no camera kick.
        /// </summary>
        public void ShotToWeaponDirection()
        {
            OnShot?.Invoke();

            WeaponAnimatorController?.Shot();

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);

                _lastShotTime = _timeProvider.Time;

                _binder.InvokeEvent(EWeaponLogicUnit.ShotToWeaponDirection, bullet);
            }

            WeaponMagazine.PopAmmo();
        }

        /// <summary>
        /// Replays a remote shot. Bullets bypass CreateBullet, so there is no dispersion or impact
        /// sound, and cooldown and ammo stay untouched. Each pellet carries the sender's position,
        /// direction and shot time to the view.
        /// </summary>
        public void NetworkShot(Vector3 position, Vector3 direction, double shotTime)
        {
            OnShot?.Invoke();

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                IBullet bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);

                NetworkShotData networkShotData = new NetworkShotData
                {
                    Position = position,
                    Direction = direction,
                    Bullet = bullet,
                    ShotTime = shotTime
                };
                _binder.InvokeEvent(EWeaponLogicUnit.NetworkShot, networkShotData);
            }
        }

        /// <summary>
        /// Returns the pooled sound, tells the view to destroy itself, disposes dispersion and
        /// magazine, then drops OnShot subscribers so this weapon no longer references them.
        /// </summary>
        public override void Dispose()
        {
            if (_shotAudioSource != null) 
                _audioController.ReturnAudioSource(_shotAudioSource);
            
            _binder.InvokeEvent(EWeaponLogicUnit.Destroy);
            _dispersionBehavior?.Dispose();
            WeaponMagazine.Dispose();
            
            OnShot = null;
        }
    }
}
