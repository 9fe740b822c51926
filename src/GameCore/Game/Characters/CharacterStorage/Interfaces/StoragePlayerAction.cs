using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Characters.CharacterStorage.Interfaces
{
    /// <summary>
    /// Метод для игрока.
    /// </summary>
    /// <param name="player">Игрок.</param>
    public delegate void StoragePlayerAction(IPlayer player);
}
