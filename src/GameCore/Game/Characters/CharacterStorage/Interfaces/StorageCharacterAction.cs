using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.Characters.CharacterStorage.Interfaces
{
    /// <summary>
    /// Метод для персонажа.
    /// </summary>
    /// <param name="character">Персонаж.</param>
    public delegate void StorageCharacterAction(ICharacter character);
}
