/*
 * Turns damage taken by the player into a hit-direction angle for the indicator view. Initialize
 * subscribes to the player's damage event, and BinderInitialize must already have set the binder
 * before any hit arrives. Each hit looks up the attacker by id, and the angle sent with ShowHit is
 * the attacker's bearing relative to the player's facing around the vertical axis.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.DamageIndicator.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DamageIndicator.Controllers
{
    public class DamageIndicatorController : IDamageIndicator
    {
        private readonly ICharactersStorage _charactersStorage;

        private IPlayer _player;
        private IBinder<EDamageIndicatorLogicUnit> _binder;

        public DamageIndicatorController(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void BinderInitialize(IBinder<EDamageIndicatorLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Initialize(IPlayer player)
        {
            _player = player;
            _player.Model.OnTakeDamage += OnTakeDamage;
        }

        private void OnTakeDamage(EHitType hitType, EWeaponType weaponType, int damageOwnerId, int damage)
        {
            ICharacter attacker = _charactersStorage.GetCharacterById(damageOwnerId);

            // No indicator is shown for an unknown attacker id or for damage the player caused to
            // themselves.
            if (attacker == null || attacker == _player)
            {
                return;
            }

            Vector3 direction = attacker.Model.Position - _player.Model.Position;
            // Atan2(x, z) gives the bearing measured from the +z axis in degrees, and DeltaAngle
            // wraps its difference from the player's y rotation into -180..180. Example: an
            // attacker along +x gives 90, and a y rotation of 90 then sends 0.
            float directionAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;

            _binder.InvokeEvent(EDamageIndicatorLogicUnit.ShowHit,
                Mathf.DeltaAngle(_player.Model.Rotation.y, directionAngle));
        }
    }
}
