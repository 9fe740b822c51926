/*
 * Physics-driven projectile with splash damage, given a fixed start velocity on launch. When it
 * hits something not tagged Player, it spawns a ground effect, damages Player-tagged colliders
 * inside SplashDamageRadius with linear falloff, runs the collision callback and despawns. When it
 * hits a Player-tagged object directly, it only spawns a blood effect and runs the callback,
 * without splash damage or despawn.
 */
using System.Linq;
using General;
using GameCore.Game.Characters.Avatars.Views;
using UnityEngine;

namespace GameCore.Game.Characters.Bullets.Implementations
{
    public class RigidbodyBullet : BulletTemplate
    {
        /// <summary>
        /// Also the divisor of the damage falloff, so it must be above zero.
        /// </summary>
        [SerializeField] private float SplashDamageRadius;
        [SerializeField] private float _startVelocityForce;

        protected override void LaunchBullet()
        {
            // The velocity is set once at launch; after that the Rigidbody moves the bullet.
            _rigidbody.velocity = Direction.Value * _startVelocityForce;
        }

        protected override void OnCollisionEnter(Collision collision)
        {
            if(!collision.gameObject.CompareTag("Player"))
            {
                var contactPoint = collision.contacts.FirstOrDefault();
                if (ShowFx(contactPoint.point))
                {
                    QuickPool.PoolsManager.Spawn(_groundEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));
                }

                var nearColliders = Physics.OverlapSphere(transform.position, SplashDamageRadius);
                // Tracks damaged objects so a GameObject with several colliders inside the sphere
                // is hit once.
                var collidedObjects = new System.Collections.Generic.List<GameObject>();

                foreach (var nearCollider in nearColliders)
                {
                    if (nearCollider.gameObject.CompareTag("Player") && !collidedObjects.Contains(nearCollider.gameObject))
                    {
                        var hitPart = nearCollider.GetComponent<HitCollider>();
                        if (hitPart != null)
                        {
                            collidedObjects.Add(nearCollider.gameObject);
                            // Distance is measured to the hit part's transform, not to the
                            // collider surface.
                            var distance = Vector3.Distance(transform.position, hitPart.transform.position);

                            // Linear falloff: with Damage 100, radius 5 and distance 2, damage is
                            // 100 × (1 − 0.4) = 60. A part whose collider overlaps the sphere but
                            // whose transform lies 6 away gives −20, which is clamped to 0.
                            var damage = Damage * (1 - (distance / SplashDamageRadius));
                            if(damage < 0)
                            {
                                damage = 0;
                            }

                            // The cast truncates, so 60.8 becomes 60.
                            hitPart.Hit(OwnerId, OwnerWeaponData, (int)damage);
                        }
                    }
                }
                if (_onCollision != null)
                {
                    _onCollision();
                }
                // Clearing the callback after calling it means it runs once; the check after the
                // if/else then finds null.
                _onCollision = null;
                Despawn();
            }
            else
            {
                // Player-tagged contact: only the blood effect, when close enough to the camera.
                var contactPoint = collision.contacts.FirstOrDefault();
                if (ShowFx(contactPoint.point))
                {
                    QuickPool.PoolsManager.Spawn(_bloodEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contactPoint.normal));
                }
            }
            
            if (_onCollision != null)
            {
                _onCollision();
            }
            _onCollision = null;
        }
    }
}
