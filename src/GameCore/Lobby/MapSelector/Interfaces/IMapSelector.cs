/*
 * Contract for map selection logic: build the map list, then read the chosen map key.
 */
using GameCore.Game.Enums;
using GameCore.Lobby.MapSelector.Enums;
using MVC.Interfaces;

namespace GameCore.Lobby.MapSelector.Interfaces
{
    public interface IMapSelector : ILogic<EMapSelectorLogicUnit>
    {
        void Initialization();
        
        EMapType GetCurrentMapKey();
    }
}
