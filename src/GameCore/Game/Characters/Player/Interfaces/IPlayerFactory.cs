/*
 * Creates an IPlayer from a nickname, with a flag choosing local or remote.
 */
namespace GameCore.Game.Characters.Player.Interfaces
{
    public interface IPlayerFactory
    {
        IPlayer CreatePlayer(string nickname, bool isLocal);
    }
}
