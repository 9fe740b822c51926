/*
 * Loads death area step data from JSON and returns one step by index.
 */
using GameCore.Game.DeathArea.Data;

namespace GameCore.Game.DeathArea.Interfaces
{
    public interface IDeathAreaDataProvider
    {
        void LoadData(string jsonPath);
        DeathAreaStepData GetStepData(int index);
    }
}
