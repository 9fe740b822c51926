/*
 * Stores, reads and removes one SharedRestartGameData, with HasData reporting whether one is held.
 */
using GameCore.Shared.Data;

namespace Shared.Interfaces
{
    public interface ISharedRestartGameDataController
    {
        bool HasData { get; }
        SharedRestartGameData GetData();
        void SetData(SharedRestartGameData data);
        void RemoveData();
    }
}
