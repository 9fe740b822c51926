namespace GameCore.Game.Characters.CharacterEvents.Interfaces
{
    /// <summary>
    /// Компонент, отвечающий за связывание глобальных событий, относящихся к персонажам, между собой.
    /// </summary>
    public interface ICharacterEventsBinder
    {
        /// <summary>
        /// Связывание событий.
        /// </summary>
        void Bind();
    }
}
