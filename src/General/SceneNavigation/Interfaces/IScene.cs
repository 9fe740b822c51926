/*
 * A scene that creates its infrastructure and then exposes it.
 */
using GameCore.Infrastructures.Interfaces;

namespace General.SceneNavigation.Interfaces
{
    public interface IScene
    {
        IInfrastructure Infrastructure { get; }

        void CreateInfrastucture();
    }
}
