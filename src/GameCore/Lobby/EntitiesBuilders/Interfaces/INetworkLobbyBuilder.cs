/*
 * Declares a builder with a single parameterless Build method.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface INetworkLobbyBuilder
    {
        void Build();
    }
}
