/*
 * Bridges an avatar's HitCollider and the hitting logic through an IBinder keyed by
 * EHittingLogicUnit. Physics callbacks from the collider become binder events: hits, drop-item and
 * death-area entry and exit, and ground touches. Binder requests set the id, toggle the colliders
 * or ask for a free spot next to the avatar, and that last request is answered with another event.
 */
using General;
using General.Interfaces;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Avatars.Views
{
    public class HittingControllerView : MonoBehaviour, IView<EHittingLogicUnit>
    {
        private const float FreePlaceOffsetFromPlayer = 2f;
        private const float RaycastDistance = 2.5f;

        private IBinder<EHittingLogicUnit> _binder;
        private HitCollider _hitCollider;

        public int Id { get; private set; }

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EHittingLogicUnit.GetFreePlaceAround, GetFreePlaceAround);
            _binder.AddListenerObject(EHittingLogicUnit.SetHitColliderState, SetHitColliderState);
            _binder.AddListenerObject(EHittingLogicUnit.SetId, SetId);
        }

        private void Awake()
        {
            _hitCollider = GetComponent<HitCollider>();
            // The lambdas read _binder when they fire, so BinderInitialize must run before the
            // first physics event reaches HitCollider.
            _hitCollider.SetCollisionAction((ownerId, damage, weaponData, hitType, action) =>
            {
                // The bullet action is sent as its own event just before Hit; for hits made
                // through HitCollider.Hit it is null.
                _binder.InvokeEvent(EHittingLogicUnit.SetBulletAction, action);
                _binder.InvokeEvent(EHittingLogicUnit.Hit, new HitInfo
                {
                    Damage = damage,
                    HitType = hitType,
                    OwnerId = ownerId,
                    WeaponData = weaponData,
                });
            });
            _hitCollider.SetOnDropItemAreaAction((item, inArea) =>
            {
                if (inArea)
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnEnterDropItemArea, item);
                }
                else
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnLeaveDropItemArea, item);
                }
            });
            _hitCollider.SetOnTouchGroundAction(() =>
            {
                _binder.InvokeEvent(EHittingLogicUnit.OnTouchGroundFromView, null);
            });
            
            _hitCollider.SetOnLeaveDeathArea((inArea) =>
            {
                if (inArea)
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnEnterDeathArea, null);
                }
                else
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnLeaveDeathArea, null);
                }
            });
        }

        private void SetId(object someObject)
        {
            // Unboxing requires the payload to be a boxed int; any other type throws.
            Id = (int)someObject;
        }

        /// <summary>
        /// Tries forward, left, right and back in that order and answers with the first direction
        /// whose ray is clear, or with the avatar's own position when all four are blocked.
        /// Example: forward blocked and left clear gives position - right * 2.
        /// </summary>
        private void GetFreePlaceAround(object someObject)
        {
            var directions = new [] {
                transform.forward, -transform.right, transform.right, -transform.forward
            };
            
            foreach (var direction in directions)
            {
                // The ray starts one unit along transform.up and reaches 2.5 units, so it checks a
                // little past the 2-unit spot it would pick.
                var linecastStart = transform.position + transform.up; 
                if (Physics.Raycast(linecastStart, direction, RaycastDistance))
                {
                    continue;
                }
                    
                var freePlace = transform.position + direction * FreePlaceOffsetFromPlayer;
                _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, freePlace);
                return;
            }

            _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, transform.position);
        }

        private void SetHitColliderState(object someObject)
        {
            bool isActive = (bool)someObject;
            _hitCollider.SetCollisionState(isActive);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
