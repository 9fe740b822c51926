/*
 * Read access to the current room's time left, map key, name and game mode.
 */
using GameCore.Game.Enums;

namespace Network.Interfaces
{
    public interface INetworkRoomDataProvider
    {
        float GetRoomRoundTimeLeft();
        string GetMapKey();
        string GetRoomName();
        EGameMode GetGameMode();
    }
}
