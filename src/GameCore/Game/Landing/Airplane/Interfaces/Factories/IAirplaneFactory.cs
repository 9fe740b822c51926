/*
 * Declares creation of an airplane controller from a start and a finish spawn point id.
 */
namespace GameCore.Game.Landing.Airplane.Interfaces.Factories
{
    public interface IAirplaneFactory
    {
        IAirplaneController CreateAirplane(string startPointId, string finishPointId);
    }
}
