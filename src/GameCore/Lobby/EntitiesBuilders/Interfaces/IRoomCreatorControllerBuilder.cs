/*
 * Declares a builder with a single parameterless Build method.
 */
namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IRoomCreatorControllerBuilder
    {
        void Build();
    }
}
