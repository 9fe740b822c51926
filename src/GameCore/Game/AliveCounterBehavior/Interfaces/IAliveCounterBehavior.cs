/*
 * Updatable behavior exposing a current alive count, set up through Initialize.
 */
using General.Interfaces;

namespace GameCore.Game.AliveCounterBehavior.Interfaces
{
    public interface IAliveCounterBehavior : IUpdatable
    {
        int CurrentAlive { get; }

        void Initialize();
    }
}
