/*
 * Creates local bots, or remote bots with a given id, for a game mode.
 */
using GameCore.Game.Enums;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotFactory
    {
        IBot CreateLocalBot(EGameMode gameMode);
        IBot CreateRemoteBot(int id, EGameMode gameMode);
    }
}
