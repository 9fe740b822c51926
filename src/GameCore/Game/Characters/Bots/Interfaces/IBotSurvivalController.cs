/*
 * Per-frame survival bot controller with an Initialization step and a StartFlight call that takes
 * an airplane controller.
 */
using GameCore.Game.Landing.Airplane.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotSurvivalController : IUpdatable
    {
        void Initialization();
        void StartFlight(IAirplaneController airplane);
    }
}
