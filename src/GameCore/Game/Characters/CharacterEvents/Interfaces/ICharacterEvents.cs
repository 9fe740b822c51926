using System;

namespace GameCore.Game.Characters.CharacterEvents.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за глобальные события, относящиеся к персонажам.
    /// </summary>
    public interface ICharacterEvents : IDisposable
    {
        /// <summary>
        /// Событие при присоединении персонажа.
        /// </summary>
        event CharacterEventDelegate OnCharacterJoin;
        
        /// <summary>
        /// Событие при выходе персонажа.
        /// </summary>
        event CharacterEventDelegate OnCharacterExit;

        /// <summary>
        /// Событие срабатывающее когда был убит игрок.
        /// </summary>
        event CharacterKillDelegate OnKill;
        
        /// <summary>
        /// Инициализация.
        /// </summary>
        void Initialize();
    }
}
