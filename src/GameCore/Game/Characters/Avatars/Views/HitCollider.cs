/*
 * Turns Unity physics callbacks on an avatar into calls on delegates that its owner installs
 * through the Set methods. A bullet collision is matched to the configured hit collider that was
 * struck and reported with damage scaled by that collider's factor and the bullet's despawn
 * callback. Other contacts, apart from those tagged Player or NotAGround, count as touching
 * ground. Trigger contacts report entering and leaving drop-item and death areas. Overlapped drop
 * items are tracked so that a destroyed item is reported as left. Each callback lives in one
 * field, so setting it again replaces the previous one.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bullets.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.DropItems.Items.Views;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
    public class HitCollider : MonoBehaviour
    {
        public delegate void CollisionAction(int ownerId, int damage, WeaponData weaponData, EHitType hitType, Action bulletAction);
        public delegate void OnDropItemAreaAction(IDropItem dropItem, bool inArea);
        public delegate void OnExitFromDeathArea(bool inArea);

        /// <summary>
        /// Each entry pairs a collider with a hit type and a damage multiplier; a bullet hit goes
        /// to the entry whose collider took the first contact.
        /// </summary>
        [SerializeField] 
        private HitColliderInfo[] _hitColliderInfos;

        private CollisionAction _collisionAction;
        private OnDropItemAreaAction _dropItemAction;
        private OnExitFromDeathArea _exitOnDeathArea;
        private Action _touchGroundAction;
        private IList<DropItemView> _dropItemsViews;

        private Collider _triggerCollider;

        private void Awake()
        {
            var sphereCollider = GetComponent<SphereCollider>();
            // Only a sphere collider set as a trigger is kept, so SetCollisionState leaves a
            // non-trigger sphere collider alone.
            if (sphereCollider != null && sphereCollider.isTrigger)
            {
                _triggerCollider = sphereCollider;
            }

            _dropItemsViews = new List<DropItemView>();
        }

        public void SetCollisionState(bool state)
        {
            if (_triggerCollider != null)
            {
                _triggerCollider.enabled = state;
            }

            foreach (var colliderInfo in _hitColliderInfos)
            {
                colliderInfo.Collider.enabled = state;
            }
        }

        public void SetCollisionAction(CollisionAction collisionAction)
        {
            _collisionAction = collisionAction;
        }

        public void SetOnDropItemAreaAction(OnDropItemAreaAction dropItemAction)
        {
            _dropItemAction = dropItemAction;
        }

        public void SetOnLeaveDeathArea(OnExitFromDeathArea onExitFromDeathArea)
        {
            _exitOnDeathArea = onExitFromDeathArea;
        }

        public void SetOnTouchGroundAction(Action touchGroundAction)
        {
            _touchGroundAction = touchGroundAction;
        }

        /// <summary>
        /// Reports damage that arrives without a physical bullet: the hit type is always Normal and
        /// no bullet callback is passed.
        /// </summary>
        public void Hit(int ownerId, WeaponData weaponData, int damage)
        {
            _collisionAction?.Invoke(ownerId, damage, weaponData, EHitType.Normal, null);
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Bullet"))
            {
                foreach (var colliderInfo in _hitColliderInfos)
                {
                    // Only the first contact point is checked, so when several of these colliders
                    // touch a bullet at once, the hit goes to the collider in that first contact.
                    if (collision.contacts[0].thisCollider != colliderInfo.Collider)
                    {
                        continue;
                    }
                    
                    if(collision.gameObject.GetComponent(typeof(IBullet)) is IBullet bullet)
                    {
                        // The cast truncates: a bullet with Damage 25 striking a collider with
                        // multiplier 1.5 gives 37.5, which is reported as 37.
                        _collisionAction?.Invoke(bullet.OwnerId, (int) (bullet.Damage * colliderInfo.DamageModidier),
                            bullet.OwnerWeaponData, colliderInfo.HitType, bullet.Despawn);
                    }
                    // The loop stops at the matching collider even when the object has no IBullet
                    // component, so no other entry is tried.
                    break;
                }
            }
            else if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("NotAGround"))
            {
                // Fires on every such contact, not only the first one after being airborne.
                _touchGroundAction?.Invoke();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("DropItem"))
            {
                var itemView = other.gameObject.GetComponent<DropItemView>();
                if (itemView != null)
                {
                    // Entry is reported on every trigger enter, but the view is tracked and the
                    // destroy handler attached only when the view is not already in the list.
                    _dropItemAction?.Invoke(itemView.DropItem, true);
                    if (!_dropItemsViews.Contains(itemView))
                    {
                        _dropItemsViews.Add(itemView);
                        itemView.DropItem.OnItemDestroy += () => DropItemOnDestroy(itemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                // One delegate carries both directions: true on entering a death area and false on
                // leaving it.
                _exitOnDeathArea(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("DropItem"))
            {
                var itemView = other.gameObject.GetComponent<DropItemView>();
                if (itemView != null)
                {
                    _dropItemAction?.Invoke(itemView.DropItem, false);
                    if (_dropItemsViews.Contains(itemView))
                    {
                        _dropItemsViews.Remove(itemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                _exitOnDeathArea(false);
            }
        }

        /// <summary>
        /// Reached through the handler attached in OnTriggerEnter; it reports a leave only while
        /// the view is still tracked, so an item that was already exited is not reported again.
        /// </summary>
        private void DropItemOnDestroy(DropItemView dropItemView)
        {
            if (_dropItemsViews.Contains(dropItemView))
            {
                _dropItemAction?.Invoke(dropItemView.DropItem, false);
                _dropItemsViews.Remove(dropItemView);
            }
        }
    }
}
