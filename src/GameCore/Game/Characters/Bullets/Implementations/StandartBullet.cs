/*
 * Straight-line projectile. On launch it is moved forward by the distance it would have flown
 * since the shot, using PhotonNetwork.time, and then given a constant velocity. Hitting a
 * non-Player object spawns a ground effect, runs the callback and despawns it; hitting a
 * Player-tagged object spawns a blood effect and runs the callback.
 */
using System.Linq;
using UnityEngine;
using General;

namespace GameCore.Game.Characters.Bullets.Implementations
{
    public class StandartBullet : BulletTemplate
    {
        [SerializeField] private float _moveSpeed;

        protected override void LaunchBullet()
        {
            // Catch-up offset: with _moveSpeed 100, a shot time of 10.00 and a network time of
            // 10.05, the bullet starts 5 units along its direction. Abs also turns a negative time
            // difference into a forward offset.
            _rigidbody.position = _startPosition + Direction.Value * _moveSpeed *
                                    Mathf.Abs((float)(PhotonNetwork.time - _startTime));

            _rigidbody.velocity = Direction.Value * _moveSpeed;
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

                if (_onCollision != null)
                {
                    _onCollision();
                }
                // Cleared after the call so the callback runs once; the check after the if/else
                // then finds null.
                _onCollision = null;
                Despawn();
            }
            else
            {
                // Player-tagged contact: only the blood effect, without despawning.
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
