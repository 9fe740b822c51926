/*
 * Turns the character storage's add and remove notifications into join and exit events. It also
 * turns each added character's death into a kill event, with the killer and assist ids resolved to
 * characters through the same storage. Initialize must run before any character is added, or those
 * characters get no death hook. Dispose detaches from the storage and drops every subscriber.
 */
using System.Linq;
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.Characters.CharacterEvents {
  public class CharacterEvents : ICharacterEvents {
    private readonly ICharactersStorage _charactersStorage;

    public CharacterEvents(ICharactersStorage charactersStorage) {
      _charactersStorage = charactersStorage;
    }

    public event CharacterEventDelegate OnCharacterJoin;
    public event CharacterEventDelegate OnCharacterExit;
    public event CharacterKillDelegate OnKill;

    public void Initialize() {
      _charactersStorage.OnAddCharacter += CharactersStorageOnAddCharacter;
      _charactersStorage.OnRemoveCharacter += CharactersStorageOnRemoveCharacter;
    }

    private void CharactersStorageOnAddCharacter(ICharacter character) {
      OnCharacterJoin?.Invoke(character);

      // A death handler is attached on each add notification. The weapon name carried by the death
      // event is not passed on.
      character.Model.OnDie += (hitType, weaponType, damageOwnerId, weaponName, assits) => {
        Kill(character, hitType, weaponType, damageOwnerId, assits);
      };
    }

    private void CharactersStorageOnRemoveCharacter(ICharacter character) {
      OnCharacterExit?.Invoke(character);
    }

    private void Kill(ICharacter killed, Avatars.Enums.EHitType hitType,
      Weapons.Enums.EWeaponType weaponType, int damageOwnerId, int[] assists) {
      var damageOwner = _charactersStorage.GetCharacterById(damageOwnerId);
      // Select is deferred, so each assist id is looked up only when a subscriber enumerates the
      // sequence. An id with no stored character yields null, and so does the killer lookup above.
      var assistsOwners = assists.Select(a => _charactersStorage.GetCharacterById(a));

      OnKill?.Invoke(damageOwner, killed, assistsOwners, hitType, weaponType);
    }

    public void Dispose() {
      _charactersStorage.OnAddCharacter -= CharactersStorageOnAddCharacter;
      _charactersStorage.OnRemoveCharacter -= CharactersStorageOnRemoveCharacter;
      OnCharacterJoin = null;
      OnCharacterExit = null;
      OnKill = null;
    }
  }
}
