/*
 * Keeps the list of characters and, separately, the subset that are also players, and announces
 * each add and remove through events. The player list is checked on every add and remove call,
 * even when the character list did not change. This keeps the two lists in step for characters
 * that implement the player interface. Lookups return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Characters.CharacterStorage {
  public class CharactersStorage : ICharactersStorage {
    private readonly IList<ICharacter> _characters;
    private readonly IList<IPlayer> _players;

    public CharactersStorage() {
      _characters = new List<ICharacter>();
      _players = new List<IPlayer>();
    }

    public event Action OnChange;
    public event StorageCharacterAction OnAddCharacter;
    public event StorageCharacterAction OnRemoveCharacter;
    public event StoragePlayerAction OnAddPlayer;
    public event StoragePlayerAction OnRemovePlayer;

    public int CharactersCount => _characters.Count;
    public int PlayersCount => _players.Count;

    public void AddCharacter(ICharacter character) {
      if (character == null) {
        throw new Exception($"Error. Player should not be null");
      }

      // Adding a character that is already stored raises nothing. For a new character, OnChange
      // fires before OnAddCharacter.
      if (!_characters.Contains(character)) {
        _characters.Add(character);
        OnChange?.Invoke();
        OnAddCharacter?.Invoke(character);
      }

      // This runs outside the check above, so a character that is already stored can still be
      // registered as a player.
      CheckAddPlayer(character);
    }

    private void CheckAddPlayer(ICharacter character) {
      var player = character as IPlayer;
      if (player != null && !_players.Contains(player)) {
        _players.Add(player);
        OnAddPlayer?.Invoke(player);
      }
    }

    public void RemoveCharacter(ICharacter character) {
      if (character == null) {
        throw new Exception("Error. Player should not be null");
      }

      if (_characters.Contains(character)) {
        _characters.Remove(character);
        OnChange?.Invoke();
        OnRemoveCharacter?.Invoke(character);
      }

      CheckRemovePlayer(character);
    }

    private void CheckRemovePlayer(ICharacter character) {
      var player = character as IPlayer;
      if (player != null && _players.Contains(player)) {
        _players.Remove(player);
        OnRemovePlayer?.Invoke(player);
      }
    }

    public IEnumerable<ICharacter> GetCharacters() {
      // Returns the stored list itself, so later adds and removes show through it.
      return _characters;
    }

    public IEnumerable<IPlayer> GetPlayers() {
      return _players;
    }

    public ICharacter GetCharacterById(int id) {
      return _characters.FirstOrDefault(p => p.Id == id);
    }

    public ICharacter GetLocalCharacter() {
      // Local bots are skipped. If no local non-bot character is stored, the result is null.
      return _characters.FirstOrDefault(p => p.IsLocal && !p.IsBot);
    }

    public void Dispose() {
      OnChange = null;
      OnAddCharacter = null;
      OnRemoveCharacter = null;
      OnAddPlayer = null;
      OnRemovePlayer = null;
      // Subscribers are dropped first, so clearing the lists raises no remove events.
      _characters.Clear();
      _players.Clear();
    }
  }
}
