/*
 * Runs a bot without state machines: it wanders between random area points from a polygon spawn
 * provider, locks onto the first other character within 30 units, turns toward it and fires when
 * the weapon allows. Each tick of a living bot picks a new destination when the current one is
 * reached or unset, re-picks a target when the lock is beyond 30 units or absent, then turns and
 * shoots. Death stops movement and clears both the destination and the lock, so the next live tick
 * starts fresh.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using GameCore.Game.TargetLock.Controllers;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.Controllers.Polygon
{
    public class BotPolygonAreaAiLogic : IBotAiLogic
    {
        /// <summary>
        /// Multiplier on deltaTime for the per-tick rotation blend in SetRotationToPosition.
        /// </summary>
        private const float LookAtSpeed = 10f;

        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IList<SpawnPointInfo> _spawnPoints;

        private LockTarget _lockTarget;
        /// <summary>
        /// Null means no destination; CustomUpdate then picks one.
        /// </summary>
        private Vector3? _targetPoint;

        public BotPolygonAreaAiLogic(IBot bot, ICharactersStorage charactersStorage, ISpawnPointProviderPolygon spawnPointProvider)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;
            _spawnPoints = spawnPointProvider.GetAllAreaPoints();

            _bot.OnDie += OnDie;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_bot.Model.IsLive == false)
                return;

            // && binds tighter than ||, so a new point is chosen when the bot is within 3 units of
            // the current one or has none; at 3.5 units it keeps going.
            if (_targetPoint.HasValue && Vector3.Distance(_bot.Position, _targetPoint.Value) <= 3f || _targetPoint.HasValue == false)
                SelectNewTargetPosition();

            // Same shape: re-targets when the lock is more than 30 units away or missing.
            if (_lockTarget != null && Vector3.Distance(_bot.Position, _lockTarget.Position) > 30f || _lockTarget == null)
                SelectNewTargetCharacter();

            Look(deltaTime);
            Shoot();
        }

        private void Look(float deltaTime)
        {
            if (_lockTarget != null)
            {
                _lockTarget.CustomUpdate(deltaTime);
                SetRotationToPosition(_lockTarget.Position, deltaTime);
            }
            else
            {
                // Without a lock the bot faces along its horizontal velocity; below a speed of 4
                // it uses Vector3.one, which after zeroing y points along (1, 0, 1), and looks at
                // a point 100 units out.
                var currentDirection = _bot.Model.Velocity;
                if (currentDirection.magnitude < 4f)
                    currentDirection = Vector3.one;

                currentDirection.y = 0;

                var position = _bot.Position + (currentDirection.normalized * 100f);

                SetRotationToPosition(position, deltaTime);
            }
        }

        private void Shoot()
        {
            // Fires only with a lock, while the bot is not invulnerable and its current weapon
            // reports a shot available.
            if (_lockTarget != null && _bot.IsInvulnerability == false && _bot.WeaponsContainer.HasWeapon &&
                    _bot.WeaponsContainer.CurrentWeapon.GetShootAvailable())
            {
                _bot.WeaponsContainer.CurrentWeapon.ShotToWeaponDirection();
            }
        }

        private void SelectNewTargetPosition()
        {
            // The int overload of Random.Range excludes the upper bound, so the index runs from 0
            // to Count-1; an empty point list makes the indexing throw.
            _targetPoint = _spawnPoints[Random.Range(0, _spawnPoints.Count)].Position;
            _bot.ControllersContainer.AvatarController.SetMoveState(true);
            _bot.ControllersContainer.AvatarController.SetTargetPosition(_targetPoint.Value);
        }

        private void SelectNewTargetCharacter()
        {
            // Takes the first character in storage order within 30 units, not the nearest; when
            // none is found the existing lock is kept unchanged.
            var character = _charactersStorage.GetCharacters()
                                              .FirstOrDefault(t => t != _bot && Vector3.Distance(t.Position, _bot.Position) <= 30f);
            if (character != null)
            {
                _lockTarget = new LockTarget(_bot, character, 0.3f);
            }
        }

        private void SetRotationToPosition(Vector3 position, float deltaTime)
        {
            var lookDirection = Quaternion.LookRotation(position - _bot.Position);
            var currentDirection = Quaternion.Euler(_bot.Model.Rotation);
            // Quaternion.Lerp clamps its factor to 0..1: at 10 × 0.02 s the bot turns 20% of the
            // remaining angle per frame, and a deltaTime of 0.1 s or more snaps fully.
            var lookAtRotation = Quaternion.Lerp(currentDirection, lookDirection, LookAtSpeed * deltaTime);

            // Only yaw goes to the body; the weapon and look point still aim at the full 3D
            // position.
            _bot.ControllersContainer.AvatarController.SetRotation(new Vector3(0f, lookAtRotation.eulerAngles.y, 0f));

            var weapon = _bot.WeaponsContainer.CurrentWeapon;
            weapon?.SetRotationToPosition(position);

            _bot.Model.SetLookPoint(position);
        }

        private void OnDie()
        {
            // Stops the avatar and clears both targets so CustomUpdate picks fresh ones after
            // respawn.
            _bot.ControllersContainer.AvatarController.SetMoveState(false);
            _targetPoint = null;
            _lockTarget = null;
        }

        public void Dispose()
        {
            _bot.OnDie -= OnDie;
        }
    }
}
