/*
 * Handles what reaches one character's hit body: projectile and melee hits, drop items it stands
 * near, ground contact and the death area. It turns view events from the binder into model damage
 * and C# events. Damage is applied only while taking damage is enabled and no invulnerability time
 * remains. Each update counts invulnerability down and, for a live local character outside the
 * death area, turns the per-second death area damage into whole damage points. Character spawn and
 * death, subscribed in the constructor, switch the hit collider on and off, and death also empties
 * the drop item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Controllers
{
    public class AvatarHittingController : IAvatarHittingController
    {
        private readonly IList<IDropItem> _dropItemsInArea;
        private readonly ICharacter _character;

        /// <summary>
        /// Starts true, so no death area damage accrues until the view sends OnLeaveDeathArea.
        /// </summary>
        private bool _inDeathArea = true;
        private bool _activeTakeDamage;
        private float _deathAreaTakeDamage;
        /// <summary>
        /// Accumulates fractional damage between updates; each whole point is applied and then
        /// subtracted.
        /// </summary>
        private float _deathAreaCountDamage;
        private float _invulnerabilityTime;
        /// <summary>
        /// Action handed over by the view and run after each hit that passes the owner check.
        /// </summary>
        private Action _bulletAction;
        private Vector3 _freePlaceAround;

        private IBinder<EHittingLogicUnit> _binder;

        public event Action<int> OnHit;
        public event Action OnTouchGround;
        public event Action<bool> OnDropItemsArea;

        public IEnumerable<IDropItem> DropItemsInArea => _dropItemsInArea;
        public int DropItemsInAreaCount => _dropItemsInArea.Count;
        public bool IsInvulnerability => _invulnerabilityTime > 0f;

        public AvatarHittingController(ICharacter character)
        {
            _character = character;
            _dropItemsInArea = new List<IDropItem>();

            _character.OnSpawn += OnCharacterSpawn;
            _character.OnDie += OnCharacterDie;
        }

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EHittingLogicUnit.Hit, Hit);
            _binder.AddListenerObject(EHittingLogicUnit.SetBulletAction, SetBulletAction);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDropItemArea, OnEnterDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDropItemArea, OnLeaveDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnTouchGroundFromView, OnTouchGroundFromView);
            _binder.AddListenerVector3(EHittingLogicUnit.SetFreePlaceFromView, SetFreePlaceFromView);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDeathArea, o => { _inDeathArea = true; });
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDeathArea, o => { _inDeathArea = false; });
        }

        /// <summary>
        /// Sends the character id to the view; BinderInitialize must have run first.
        /// </summary>
        public void Initialize()
        {
            _binder.InvokeEvent(EHittingLogicUnit.SetId, _character.Id);
        }

        public void SetActiveTakeDamage(bool active)
        {
            _activeTakeDamage = active;
        }

        public void SetDeathAreaDamage(float damage)
        {
            _deathAreaTakeDamage = damage;
        }

        public void SetInvulnerability(float invulnerabilityTime)
        {
            _invulnerabilityTime = invulnerabilityTime;
        }

        /// <summary>
        /// Unlike Hit, this path has no owner check and raises OnHit after the damage step.
        /// </summary>
        public void MeleeHit(global::GameCore.Game.Characters.Avatars.Views.HitInfo hitInfo)
        {
            if (_activeTakeDamage && !IsInvulnerability)
            {
                _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.WeaponName, hitInfo.OwnerId);
            }

            OnHit?.Invoke(hitInfo.OwnerId);
        }

        public void TakeItem(IInventoryItemData itemData)
        {
            // Iterates over a copy because emptied items are removed from the list inside the
            // loop.
            foreach (IDropItem item in _dropItemsInArea.ToList())
            {
                item.Take(_character, itemData);

                // Items with anything left stay in the area; emptied ones are destroyed, removed
                // and reported with OnDropItemsArea(false) one at a time.
                if (item.Count != 0)
                {
                    continue;
                }

                item?.Destroy();
                _dropItemsInArea.Remove(item);
                OnDropItemsArea?.Invoke(false);
            }
        }

        public Vector3 GetFreePlaceAround()
        {
            _binder.InvokeEvent(EHittingLogicUnit.GetFreePlaceAround, null);
            return _freePlaceAround;
        }

        private void SetFreePlaceFromView(Vector3 position)
        {
            _freePlaceAround = position;
        }

        private void Hit(object someObject)
        {
            global::GameCore.Game.Characters.Avatars.Views.HitInfo hitInfo = (global::GameCore.Game.Characters.Avatars.Views.HitInfo)someObject;

            // Hits carrying this character's own id are ignored entirely.
            if (hitInfo.OwnerId == _character.Id)
            {
                return;
            }

            // OnHit fires even when damage is blocked by the flags checked below.
            OnHit?.Invoke(hitInfo.OwnerId);

            if (_activeTakeDamage && !IsInvulnerability)
            {
                _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.WeaponName, hitInfo.OwnerId);
            }

            _bulletAction?.Invoke();
        }

        private void SetBulletAction(object someObject)
        {
            _bulletAction = (Action)someObject;
        }

        private void OnEnterDropItemArea(object someObject)
        {
            IDropItem item = (IDropItem)someObject;

            // Duplicates are ignored, so OnDropItemsArea(true) fires only for newly added items.
            if (_dropItemsInArea.Contains(item))
            {
                return;
            }

            _dropItemsInArea.Add(item);

            OnDropItemsArea?.Invoke(true);
        }

        private void OnLeaveDropItemArea(object someObject)
        {
            IDropItem item = (IDropItem)someObject;

            if (_dropItemsInArea.Contains(item) == false)
            {
                return;
            }

            _dropItemsInArea.Remove(item);

            OnDropItemsArea?.Invoke(false);
        }

        private void OnTouchGroundFromView(object someObject)
        {
            OnTouchGround?.Invoke();
        }

        private void OnCharacterSpawn()
        {
            SetHitColliderState(true);
        }

        /// <summary>
        /// Death empties the drop item list and reports it, but the items themselves are neither
        /// taken nor destroyed.
        /// </summary>
        private void OnCharacterDie()
        {
            _dropItemsInArea.Clear();
            OnDropItemsArea?.Invoke(false);
            SetHitColliderState(false);
        }

        private void SetHitColliderState(bool state)
        {
            _binder.InvokeEvent(EHittingLogicUnit.SetHitColliderState, state);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (IsInvulnerability)
            {
                // Invulnerability countdown takes priority, so no death area damage accrues in the
                // same update.
                _invulnerabilityTime -= deltaTime;
            }
            else if (_character.IsLocal && _character.Model.IsLive && !_inDeathArea)
            {
                _deathAreaCountDamage += deltaTime * _deathAreaTakeDamage;

                // At most one point is applied per update; for example, damage 2 at 60 fps adds
                // about 0.033 a frame and deals a point roughly every 30 frames.
                if (_deathAreaCountDamage >= 1f)
                {
                    // Self-damage is recorded with the character's own id as owner, the melee type
                    // and an empty weapon name.
                    _character.Model.TakeDamage(1, EHitType.Normal, EWeaponType.Melee, string.Empty, _character.Id);
                    _deathAreaCountDamage--;
                }
            }
        }

        public void Dispose()
        {
            OnHit = null;
            OnDropItemsArea = null;
            OnTouchGround = null;
        }
    }
}
