/*
 * Awards starting items to a player.
 */
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.GameModeStates.Interfaces
{
    public interface IGameStartItems
    {
        void Award(IPlayer player);
    }
}
