/*
 * Holds a networked object's id along with its model sync, RPC controller and property store, each
 * supplied through its own Set method. IsLocal has no setter, so each implementer decides its
 * value.
 */
using GameCore.Game.Characters.Player.Interfaces;
using Network.Interfaces;

namespace Network.Interfaces
{
    public interface INetworkContainer
    {
        bool IsLocal { get; }
        
        int NetworkdId { get; }
        
        INetworkModelSync NetworkModelSync { get; }  
        INetworkRPCController NetworkRpcController { get; }
        INetworkProperties NetworkPlayerProperties { get; }

        void SetNetworkId(int id);
        void SetNetworkModelSync(INetworkModelSync modelSync);
        void SetNetworkRpcController(INetworkRPCController networkRpcController);
        void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);
    }
}
