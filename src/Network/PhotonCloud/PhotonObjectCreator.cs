using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonObjectCreator : INetworkObjectCreator
	{
		/// <summary>
		/// group is the Photon interest group; 0 is the default group.
		/// </summary>
		public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
		{
			return PhotonNetwork.Instantiate(prefabName, position, rotation, group);
		}
	}
}
