namespace GameCore.Game.Characters.CharacterEvents.Interfaces
{
    /// <summary>
    /// Делегат для событий персонажа.
    /// </summary>
    /// <param name="character">Персонаж для котрого произошло событие.</param>
    public delegate void CharacterEventDelegate(GameCore.Game.Characters.Interfaces.ICharacter character);
}
