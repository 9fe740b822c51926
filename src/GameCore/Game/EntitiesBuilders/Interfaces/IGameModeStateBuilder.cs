/*
 * Builds the game mode state for a given EGameMode and player.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameModeStates.Interfaces;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IGameModeStateBuilder
    {
        IGameModeState BuildGameModeState(EGameMode gameMode, IPlayer player);
    }
}
