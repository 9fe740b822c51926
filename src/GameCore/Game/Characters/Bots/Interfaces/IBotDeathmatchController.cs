/*
 * Deathmatch bot controller with a single Initialization entry point.
 */
namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotDeathmatchController
    {
        void Initialization();
    }
}
