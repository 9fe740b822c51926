/*
 * Builds network disconnect handling through a Build that takes no arguments.
 */
namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface INetworkDisconnectBuilder
    {
        void Build();
    }
}
