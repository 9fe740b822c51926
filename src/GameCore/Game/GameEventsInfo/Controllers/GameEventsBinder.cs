/*
 * Turns character events into entries for the game events feed: joins, leaves and kills.
 * BindEvents subscribes the three handlers and Dispose removes them, so each BindEvents call needs
 * a matching Dispose. Kills are classified by hit type first and weapon type second before they
 * are drawn.
 */
using System;
using System.Collections.Generic;
using GameCore.Enums;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.GameEventsInfo.Data;
using GameCore.Game.GameEventsInfo.Interfaces;

namespace GameCore.Game.GameEventsInfo.Controllers
{
    public class GameEventsBinder : IGameEventsBinder, IDisposable
    {
        private readonly ICharacterEvents _characterEvents;
        private readonly IGameEventsInfoController _gameEventsInfoController;
        
        public GameEventsBinder(ICharacterEvents characterEvents, IGameEventsInfoController gameEventsInfoController)
        {
            _characterEvents = characterEvents;
            _gameEventsInfoController = gameEventsInfoController;
        }
        
        public void BindEvents()
        {
            // Each call adds another subscription, so calling this twice draws each event twice.
            _characterEvents.OnCharacterJoin += JoinCharacter;
            _characterEvents.OnCharacterExit += ExitCharacter;
            _characterEvents.OnKill += KillCharacter;
        }
        
        private void JoinCharacter(ICharacter character)
        {
            _gameEventsInfoController.DrawEvent(new GameEventInfo(EGameEvent.PlayerJoin, character.Nickname));
        }
        
        private void ExitCharacter(ICharacter character)
        {
            // The local human player's own exit is not shown. Local bots and every remote
            // character still produce a leave entry.
            if (character.IsLocal && !character.IsBot)
            {
                return;
            }
            _gameEventsInfoController.DrawEvent(new GameEventInfo(EGameEvent.PlayerLeave, character.Nickname));
        }
        
        private void KillCharacter(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType)
        {
            // A kill missing either side is dropped silently, and assists are never shown.
            if(killer == null || killed == null)
            {
                return;
            }
            _gameEventsInfoController.DrawEvent(new GameEventInfo(GetGameEventType(hitType, weaponType), killer.Nickname, killed.Nickname));
        }

        /// <summary>
        /// A headshot takes priority over the weapon, so a headshot with a shotgun gives
        /// PlayerKillHeadshot and not PlayerKillShotgun.
        /// </summary>
        private EGameEvent GetGameEventType(EHitType hitType, EWeaponType weaponType)
        {
            if (hitType == EHitType.Headshot)
            {
                return EGameEvent.PlayerKillHeadshot;
            }
            switch (weaponType)
            {
                case EWeaponType.Default: return EGameEvent.PlayerKillDefault;
                case EWeaponType.Melee: return EGameEvent.PlayerKillMelee;
                case EWeaponType.Pistol: return EGameEvent.PlayerKillPistol;
                // Rifles, submachine guns and machine guns all map to the same rifle kill event.
                case EWeaponType.Rifle:
                case EWeaponType.SubmashineGun:
                case EWeaponType.MashineGun: return EGameEvent.PlayerKillRifle;
                case EWeaponType.Shotgun: return EGameEvent.PlayerKillShotgun;
                case EWeaponType.Sniper:  return EGameEvent.PlayerKillSniper;
                // An unlisted weapon type throws, and the exception leaves the OnKill handler, so
                // no entry is drawn for that kill.
                default: throw new ArgumentOutOfRangeException(nameof(weaponType), weaponType, null);
            }
        }
        
        public void Dispose()
        {
            _characterEvents.OnCharacterJoin -= JoinCharacter;
            _characterEvents.OnCharacterExit -= ExitCharacter;
            _characterEvents.OnKill -= KillCharacter;
        }
    }
}
