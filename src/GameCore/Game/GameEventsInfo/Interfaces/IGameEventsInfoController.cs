/*
 * Loads game event icons, draws single GameEventInfo entries, and clears all drawn entries.
 */
using GameCore.Game.GameEventsInfo.Data;
using GameCore.Game.GameEventsInfo.Enums;
using MVC.Interfaces;

namespace GameCore.Game.GameEventsInfo.Interfaces
{
    public interface IGameEventsInfoController : ILogic<EGameEventsInfoLogicUnit>
    {
        void LoadGameEventIcons();
        void DrawEvent(GameEventInfo gameEvent);
        void ClearAll();
    }
}
