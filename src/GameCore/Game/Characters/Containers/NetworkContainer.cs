/*
 * Holds a character's network handles: whether it is local, its network id, model sync, RPC
 * controller and player properties. Only IsLocal is fixed at construction. The rest are assigned
 * later through their setters and stay 0 or null until then.
 */
using Network.Interfaces;

namespace GameCore.Game.Characters.Containers
{
	public class NetworkContainer : INetworkContainer
	{
		public NetworkContainer(bool isLocal)
		{
			IsLocal = isLocal;
		}

		public bool IsLocal { get; }
		public int NetworkdId { get; private set; }
		public INetworkModelSync NetworkModelSync { get; private set; }
		public INetworkRPCController NetworkRpcController { get; private set; }
		public INetworkProperties NetworkPlayerProperties { get; private set; }

		public void SetNetworkId(int id)
		{
			NetworkdId = id;
		}

		public void SetNetworkModelSync(INetworkModelSync modelSync)
		{
			NetworkModelSync = modelSync;
		}

		public void SetNetworkRpcController(INetworkRPCController networkRpcController)
		{
			NetworkRpcController = networkRpcController;
		}

		public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
		{
			NetworkPlayerProperties = networkPlayerProperties;
		}
	}
}
