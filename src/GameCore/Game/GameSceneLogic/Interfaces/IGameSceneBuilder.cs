/*
 * Builds the game scene through a Build that takes no arguments.
 */
namespace GameCore.Game.GameSceneLogic.Interfaces
{
    public interface IGameSceneBuilder
    {
        void Build();
    }
}
