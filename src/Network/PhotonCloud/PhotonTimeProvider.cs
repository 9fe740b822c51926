/*
 * Exposes Photon's synchronized network time, PhotonNetwork.time, through the time interface.
 */
using Network.Interfaces;

namespace Network.PhotonCloud
{
	public class PhotonTimeProvider : INetworkTimeProvider
	{
		public double NetworkTime => PhotonNetwork.time;
	}
}
