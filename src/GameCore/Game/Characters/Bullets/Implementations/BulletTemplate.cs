/*
 * Base for pooled projectiles. OnEnable caches the despawn component and Rigidbody,
 * InitializationLogic stores the owner, damage and weapon data, and InitializationView places the
 * bullet, arms its despawn timer and calls the subclass's LaunchBullet. InitializationLogic clears
 * Direction, so it belongs before InitializationView, which sets it. Subclasses handle collisions
 * and use ShowFx to spawn effects only near the camera.
 */
using System;
using GameCore.Game.Characters.Bullets.Interfaces;
using UnityEngine;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Pool;

namespace GameCore.Game.Characters.Bullets.Implementations
{
    public abstract class BulletTemplate : MonoBehaviour, IBullet
    {
        [SerializeField] protected float _despawnTime;
        [SerializeField] protected float _spawnFxDistance;
        [SerializeField] protected GameObject _groundEffect;
        [SerializeField] protected GameObject _bloodEffect;

        protected bool _initialized;
        protected DespawnByTimeComponent _despawner;
        protected Rigidbody _rigidbody;

        protected Vector3 _startPosition;
        protected double _startTime;
        protected Action _onCollision;

        public int OwnerId { get; protected set; }
        public int Damage { get; protected set; }
        public WeaponData OwnerWeaponData { get; protected set; }
        public Vector3? Direction { get; set; }
        public Vector3 Dispersion { get; set; }

        /// <summary>
        /// Components are looked up once per pooled instance and reused each time the object is
        /// re-enabled.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_despawner == null)
            {
                _despawner = GetComponent<DespawnByTimeComponent>();
            }
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
        }

        public void InitializationLogic(int ownerId, int damage, WeaponData weaponData)
        {
            OwnerId = ownerId;
            Damage = damage;
            OwnerWeaponData = weaponData;

            // Clears the previous shot's direction on a reused pooled bullet until
            // InitializationView sets a new one.
            Direction = null;
        }

        public void InitializationView(Vector3 position, Vector3 direction, double shotTime)
        {
            Direction = direction;

            _initialized = true;
            // Depends on _despawner being cached in OnEnable, so the object must have been enabled
            // before this call.
            _despawner.InitDespawnByTime(_despawnTime);

            transform.position = position;
            transform.forward = direction;

            _startPosition = position;
            // Shot time is kept so a subclass can advance the bullet by the time elapsed since the
            // shot.
            _startTime = shotTime;

            LaunchBullet();
        }

        public void SetOnCollisionCallback(Action onCollision)
        {
            _onCollision = onCollision;
        }

        /// <summary>
        /// Clearing the callback keeps a bullet reused from the pool from firing the previous
        /// owner's callback.
        /// </summary>
        public virtual void Despawn()
        {
            _despawner.ForceDespawn();
            _onCollision = null;
        }

        protected abstract void LaunchBullet();
        protected abstract void OnCollisionEnter(Collision collision);

        /// <summary>
        /// True only within _spawnFxDistance of the main camera; for example, with a distance of
        /// 30, a point 40 away gets no effect. Requires Camera.main to exist.
        /// </summary>
        protected virtual bool ShowFx(Vector3 position)
        {
            return (Vector3.Distance(Camera.main.transform.position, position) <= _spawnFxDistance);
        }
    }
}
