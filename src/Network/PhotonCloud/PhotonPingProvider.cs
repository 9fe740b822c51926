/*
 * Measures round-trip times from this device to Photon cloud regions and returns them through a
 * callback. GetPings stores the callback and starts a coroutine on this component. The coroutine
 * waits for the region list, then pings each requested region one after another. It reports either
 * null or the measured times, added from fastest to slowest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
	public class PhotonPingProvider : MonoBehaviour, INetworkPingProvider<CloudRegionCode>
	{
		/// <summary>
		/// All running coroutines share this field. A second GetPings call made before the first
		/// finishes makes both coroutines report to the newer callback.
		/// </summary>
		private Action<IDictionary<CloudRegionCode, int>> _getPingCallbacks;
		
		public void GetPings(CloudRegionCode[] regions, Action<IDictionary<CloudRegionCode, int>> getPingCallbacks, float timeOut = 3f)
		{
			_getPingCallbacks = getPingCallbacks;
			StartCoroutine(GetPingServers(regions, timeOut));
		}


		private IEnumerator GetPingServers(CloudRegionCode[] regions, float timeOut)
		{
			var pingList = new Dictionary<CloudRegionCode, float>();
			var processTime = 0f;
			var timeOutState = false;
			// Waits at most timeOut seconds of frame time for the region list. Each region ping
			// then gets its own timeOut, so with the default 3 seconds and two regions the whole
			// call can take up to 9 seconds.
			while (PhotonNetwork.networkingPeer.AvailableRegions == null)
			{
				processTime += Time.deltaTime;
				if (processTime >= timeOut)
				{
					timeOutState = true;
					break;
				}
				yield return null;
			}
			
			if (timeOutState)
				_getPingCallbacks(null);
			else
			{
				for (var i = 0; i < PhotonNetwork.networkingPeer.AvailableRegions.Count; i++)
				{
					if(!regions.Any(r=> r == PhotonNetwork.networkingPeer.AvailableRegions[i].Code))
						continue;
					// Only the host part of HostAndPort is pinged, so "name:5055" becomes "name".
					// Regions not in the requested array are skipped above.
					var ping = new Ping(PhotonNetwork.networkingPeer.AvailableRegions[i].HostAndPort.Split(':')[0]);
					var pingTime = 0f;
					while (!ping.isDone && pingTime < timeOut)
					{
						pingTime += Time.deltaTime;
						yield return null;
					}
					// A region whose ping did not finish within timeOut is left out rather than
					// reported.
					if (!ping.isDone)
						continue;
					pingList.Add(PhotonNetwork.networkingPeer.AvailableRegions[i].Code, ping.time);
				}

				// Null means no region answered. Otherwise the entries are inserted in ascending
				// order of ping time, with each time truncated by the int cast.
				if (pingList.Count == 0)
					_getPingCallbacks(null);
				else
					_getPingCallbacks(pingList.OrderBy(p => p.Value)
						.ToDictionary<KeyValuePair<CloudRegionCode, float>, CloudRegionCode, int>(pair => pair.Key,
							pair => (int) pair.Value));
			}
		}

		public int GetPing()
		{
			return PhotonNetwork.GetPing();
		}
	}
}
