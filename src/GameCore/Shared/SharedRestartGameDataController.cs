/*
 * Holds at most one restart data object in memory; SetData(null) clears it just as RemoveData
 * does, and HasData reports whether one is present.
 */
using GameCore.Shared.Data;
using global::Shared.Interfaces;

namespace GameCore.Shared
{
    public class SharedRestartGameDataController : ISharedRestartGameDataController
    {
        private SharedRestartGameData _data;
        
        
        public bool HasData => _data != null;

        
        public SharedRestartGameData GetData() => _data;


        public void RemoveData() => _data = null;


        public void SetData(SharedRestartGameData data) => _data = data;
    }
}
