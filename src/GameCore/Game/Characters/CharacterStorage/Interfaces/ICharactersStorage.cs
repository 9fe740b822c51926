using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Characters.CharacterStorage.Interfaces
{
    /// <summary>
    /// Хранилище персонажей.
    /// </summary>
    public interface ICharactersStorage : IDisposable
    {
        event Action OnChange;
        /// <summary>
        /// Players are added and removed through AddCharacter and RemoveCharacter as well; there is
        /// no separate player method.
        /// </summary>
        event StorageCharacterAction OnAddCharacter;
        event StorageCharacterAction OnRemoveCharacter;
        /// <summary>
        /// Player events concern the player storage, which AddCharacter and RemoveCharacter update
        /// for characters that are players.
        /// </summary>
        event StoragePlayerAction OnAddPlayer;
        event StoragePlayerAction OnRemovePlayer;
        
        /// <summary>
        /// Players are stored as characters too, so CharactersCount includes them and PlayersCount
        /// counts only the players.
        /// </summary>
        int CharactersCount { get; }
        int PlayersCount { get; }

        /// <summary>
        /// Добавить персонажа в хранилище.
        /// </summary>
        /// <param name="character">Персонаж. Если персонаж игрок, он будет автоматически добавлен в хранилище игроков.</param>
        void AddCharacter(ICharacter character);
        
        /// <summary>
        /// Удалить персонажа из хранилища.
        /// </summary>
        /// <param name="character">Персонаж. Если персонаж игрок, он будет автоматически удалён из хранилища игроков.</param>
        void RemoveCharacter(ICharacter character);
        
        /// <summary>
        /// Получить всех персонажей в хранилище.
        /// </summary>
        IEnumerable<ICharacter> GetCharacters();
        
        /// <summary>
        /// Получить всех игроков в хранилище.
        /// </summary>
        IEnumerable<IPlayer> GetPlayers();
        
        /// <summary>
        /// Получить локального персонажа из хранилища.
        /// </summary>
        ICharacter GetLocalCharacter();
        
        /// <summary>
        /// Получить персонажа по его ID.
        /// </summary>
        /// <param name="id">ID.</param>
        ICharacter GetCharacterById(int id);
    }
}
