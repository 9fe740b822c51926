/*
 * Binds a player and sends named RPCs with any number of parameters to chosen targets.
 */
using GameCore.Game.Characters.Player.Interfaces;

namespace Network.Interfaces
{
    public interface INetworkRPCController
    {
        void SetPlayer(IPlayer player);
        void RPC(string rpcName, ERPCTargets targets, params object[] parameters);
    }
}
