using GameCore.Game.Enums;

namespace GameCore.Lobby.MapSelector.Interfaces
{
    public interface IMapSelector
    {
        void Initialization();
        
        EMapType GetCurrentMapKey();
    }
}
