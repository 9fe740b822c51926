/*
 * Tracks a weapon's loaded rounds and the owner's matching ammo in the backpack. Ammo stacks are
 * items of type Ammo whose name equals the weapon's BulletName. TotalBulletCount is the sum of
 * their quantities and includes the loaded rounds, and BulletCount is kept no higher than that
 * total. Backpack add, remove and quantity events, plus the owner's death, keep both counts
 * current. PopAmmo spends one round per shot and reloads when the magazine is empty, while
 * CustomUpdate, driven through the event mediator registration, times the reload. Dispose undoes
 * the registration and all subscriptions.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.AudioController.Interfaces;
using General.Interfaces;
using General.UnityEventMediator;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Behaviors.Magazine
{
    public class DefaultMagazine : IWeaponMagazine
    {
        private readonly ICharacter                    _owner;
        private readonly WeaponData                    _weaponData;
        private readonly IUnityEventMediator           _unityEventMediator;
        private readonly IAudioController              _audioController;
        
        /// <summary>
        /// Created only for a local, non-bot owner; otherwise it stays null, and both playback and
        /// return are skipped.
        /// </summary>
        private readonly AudioSource                   _reloadAudioSource;

        /// <summary>
        /// False until the first backpack change that finds an ammo stack; until then, each change
        /// fills the magazine instead of triggering a reload.
        /// </summary>
        private bool _initialized;
        private bool _reloadInProgress;
        private float _reloadTimer;

        private IInventoryItem _ammoItem;
        private IInventoryItem[] _ammoItems;

        public int TotalBulletCount { get; private set; } //total inventory
        public int BulletCount { get; private set; } //in magazine
        /// <summary>
        /// Magazine capacity, copied from WeaponData.BulletCount at construction.
        /// </summary>
        public int BulletCountInMagazine { get; }
        
        public bool IsReloading => _reloadInProgress;
        /// <summary>
        /// Rises from 0 to 1 as the timer runs down; for example, ReloadTime 2 with 0.5 s left
        /// gives 0.75.
        /// </summary>
        public float ReloadProgress => 1 - _reloadTimer / _weaponData.ReloadTime;

        public event Action OnChangeAmmo;
        public event Action<EReloadState> OnReload;
        public event Action OnChangeBullet;

        public DefaultMagazine(ICharacter owner,
                               WeaponData weaponData,
                               IUnityEventMediator unityEventMediator,
                               IAudioController audioController)
        {
            _owner = owner;
            _weaponData = weaponData;
            _unityEventMediator = unityEventMediator;
            _audioController = audioController;

            BulletCountInMagazine = weaponData.BulletCount;
            
            if (_owner.IsLocal && !_owner.IsBot)
            {
                _reloadAudioSource = _audioController.GetAudioSource(_weaponData.SoundReload, 1f);
            }

            _unityEventMediator.Register(this);
            
            _owner.Inventory.Backpack.OnAddItem += OnAddItem;
            _owner.Inventory.Backpack.OnRemoveItem += OnRemoveItem;
            _owner.Inventory.Backpack.OnChangeQuantity += OnChangeQuantity;
            _owner.OnDie += OwnerOnDie;
        }

        private void OnAddItem(IInventoryItem item)
        {
            // Any added item refreshes the counts, not only ammo.
            ChangeBackpack(item.ItemType);
        }

        private void OnRemoveItem(IInventoryItem item)
        {
            if (item.ItemType == EInventoryItemType.Ammo)
            {
                // Drop the reference to a removed current stack so that the refresh picks a new
                // one.
                if (item == _ammoItem)
                {
                    _ammoItem = null;
                }
                
                ChangeBackpack(item.ItemType);
            }
        }

        private void OnChangeQuantity(IInventoryItem item)
        {
            if (_ammoItem == null)
            {
                return;
            }

            // Only stacks with the current stack's name matter: totals are re-summed over the
            // cached stacks, and the loaded count is capped by the new total.
            if (_ammoItem.Name == item.Name)
            {
                var totalBulletCount = _ammoItems.Sum(i => i.Quantity);
                var bulletCount = Mathf.Min(BulletCount, totalBulletCount);

                if (totalBulletCount != TotalBulletCount ||
                    bulletCount != BulletCount)
                {
                    TotalBulletCount = totalBulletCount;
                    BulletCount = bulletCount;
                    
                    // No OnChangeBullet is raised for the current stack itself; PopAmmo raises
                    // that event after changing it.
                    if (_ammoItem != item)
                    {
                        OnChangeBullet?.Invoke();
                    }
                }
            }
        }

        private void OwnerOnDie()
        {
            // On death the magazine is refilled up to capacity, unless it is already full or no
            // ammo is owned at all.
            if(BulletCount == _weaponData.BulletCount || TotalBulletCount == 0)
                return;
            
            BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            OnChangeAmmo?.Invoke();
        }
        
        private void ChangeBackpack(EInventoryItemType itemType)
        {
            RefreshAmmoItems();
            
            // Before initialization, the magazine is topped up straight from the backpack; for
            // example, capacity 30 with 12 rounds owned loads 12.
            if (!_initialized)
            {
                BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            }

            if (_ammoItem != null)
            {
                if (_initialized)
                {
                    // After initialization, an empty magazine starts a reload automatically when
                    // ammo turns up.
                    if (BulletCount == 0)
                        ReloadInternal();
                }
                else
                {
                    _initialized = true;
                }
            }
            
            OnChangeBullet?.Invoke();
            OnChangeAmmo?.Invoke();
        }
        
        private void RefreshAmmoItems()
        {
            _ammoItems = _owner.Inventory.Backpack.GetContainsItems()
                .Where(i => i.ItemType == EInventoryItemType.Ammo &&
                            i.Name == _weaponData.BulletName).ToArray();
            
            // The first matching stack becomes the one that shots are taken from.
            _ammoItem = _ammoItems.FirstOrDefault();

            TotalBulletCount = _ammoItems.Sum(i => i.Quantity);
            BulletCount = Mathf.Min(BulletCount, TotalBulletCount);
        }

        public void PopAmmo()
        {
            // Without a current ammo stack, a shot spends nothing.
            if (_ammoItem == null)
            {
                return;
            }

            if (BulletCount > 0)
            {
                BulletCount--;
                TotalBulletCount--;
                
                SubAmmoItemQuantity();
                
                OnChangeBullet?.Invoke();
            }
            
            // An empty magazine starts a reload; ReloadInternal does nothing when no ammo is left.
            if (BulletCount == 0)
            {
                ReloadInternal();
            }
        }

        /// <summary>
        /// Takes one unit from the current stack and reports the change to the backpack; a stack
        /// already at zero is removed first, and the next matching stack becomes current.
        /// </summary>
        private void SubAmmoItemQuantity()
        {
            if (_ammoItem.Quantity == 0)
            {
                _owner.Inventory.Backpack.PopItem(_ammoItem);
                
                _ammoItem = null;
                
                RefreshAmmoItems();
            }
            
            _ammoItem.Data.ChangeQuantity(-1);
            _owner.Inventory.Backpack.ChangeItemQuantity(_ammoItem);
        }

        public void Reload()
        {
            // A manual reload happens only when some owned rounds are not loaded; for example, 30
            // total with 30 loaded does nothing.
            if (TotalBulletCount > BulletCount)
            {
                ReloadInternal();
            }
        }

        private void ReloadInternal()
        {
            // No reload without ammo or with a full magazine.
            if(TotalBulletCount == 0 || BulletCount == _weaponData.BulletCount)
                return;
            
            _reloadTimer = _weaponData.ReloadTime;
            _reloadInProgress = true;

            // Rounds are loaded at once; the timer only controls IsReloading and when Done is
            // raised.
            BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            
            _reloadAudioSource?.Play();
            OnReload?.Invoke(EReloadState.Start);
            OnChangeAmmo?.Invoke();
            OnChangeBullet?.Invoke();
        }

        /// <summary>
        /// Lets outside code force a full recount, as if the ammo had changed.
        /// </summary>
        public void OnChangeAmmoInvoke()
        {
            ChangeBackpack(EInventoryItemType.Ammo);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_reloadInProgress)
            {
                _reloadTimer -= deltaTime;

                // Done is raised on the first update where the timer reaches zero or below.
                if (_reloadTimer <= 0)
                {
                    _reloadInProgress = false;
                    
                    OnReload?.Invoke(EReloadState.Done);
                }
            }
        }

        public void Dispose()
        {
            if (_reloadAudioSource != null)
            {
                _audioController.ReturnAudioSource(_reloadAudioSource);
            }
            
            _unityEventMediator.UnRegister(this);
            
            _owner.Inventory.Backpack.OnAddItem -= OnAddItem;
            _owner.Inventory.Backpack.OnRemoveItem -= OnRemoveItem;
            _owner.Inventory.Backpack.OnChangeQuantity -= OnChangeQuantity;
            _owner.OnDie -= OwnerOnDie;
            
            // Clearing these releases outside handlers of the reload and ammo events.
            OnReload = null;
            OnChangeAmmo = null;
        }
    }
}
