/*
 * Shows live Photon traffic counters in UI text fields, along with per-second rates. A toggle
 * turns statistics collection on and off. Switching it on resets the counters and the start time,
 * so the rates cover only the new period. Update refreshes every field each frame from the peer's
 * statistics.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Network.PhotonCloud
{
	public class PhotonTrafficStatisticView:MonoBehaviour
	{
		[SerializeField] private Toggle _statOnToogle;
		
		[SerializeField] private Text IncomingTotalPacketBytes;
		[SerializeField] private Text IncomingTotalPacketCount;
		[SerializeField] private Text OutgoingTotalPacketBytes;
		[SerializeField] private Text OutgoingTotalPacketCount;
		
		[SerializeField] private Text GameLevelTotalIncomingMessageCount;
		[SerializeField] private Text GameLevelTotalOutgoingMessageCount;

		/// <summary>
		/// Holds Time.time from when counting began; every rate divides by the seconds elapsed
		/// since then.
		/// </summary>
		private float _startTime;
		
		
		private void Awake()
		{
			_startTime = Time.time;
			_statOnToogle.onValueChanged.AddListener((bool stat) =>
			{
				// Resetting happens before collection is enabled, so old totals do not carry into
				// the new period. Switching the toggle off resets nothing.
				if(stat)
				{
					_startTime = Time.time;
					PhotonNetwork.networkingPeer.TrafficStatsReset();
					PhotonNetwork.networkingPeer.TrafficStatsGameLevel.ResetMaximumCounters();
				}
				PhotonNetwork.NetworkStatisticsEnabled = stat;
			});
		}

		private void Update()
		{
			// At zero elapsed seconds, the float divisions below give infinity instead of
			// throwing.
			var seconds = Time.time - _startTime;

			if (PhotonNetwork.networkingPeer == null)
				return;
			if (PhotonNetwork.networkingPeer.TrafficStatsIncoming == null)
				return;
			
			// Kilobytes use integer division and truncate, so 1500 bytes shows 1 kb. Rates are
			// formatted with no decimals, so 100 packets over 3 seconds shows 33.
			IncomingTotalPacketBytes.text = $"IncomingTotalPacketBytes: {PhotonNetwork.networkingPeer.TrafficStatsIncoming.TotalPacketBytes}" +
			                                $" ({PhotonNetwork.networkingPeer.TrafficStatsIncoming.TotalPacketBytes / 1024} kb.)";
			IncomingTotalPacketCount.text = $"IncomingTotalPacketCount: {PhotonNetwork.networkingPeer.TrafficStatsIncoming.TotalPacketCount}" +
			                                $" ({PhotonNetwork.networkingPeer.TrafficStatsIncoming.TotalPacketCount / seconds:0} per. sec)";
			
			OutgoingTotalPacketBytes.text = $"OutgoingTotalPacketBytes: {PhotonNetwork.networkingPeer.TrafficStatsOutgoing.TotalPacketBytes}" +
			                                $" ({PhotonNetwork.networkingPeer.TrafficStatsOutgoing.TotalPacketBytes / 1024} kb.)";
			OutgoingTotalPacketCount.text = $"OutgoingTotalPacketCount: {PhotonNetwork.networkingPeer.TrafficStatsOutgoing.TotalPacketCount}" +
			                                $" ({PhotonNetwork.networkingPeer.TrafficStatsOutgoing.TotalPacketCount / seconds:0} per. sec)";
			
			GameLevelTotalIncomingMessageCount.text = $"GameLevelTotalIncomingMessageCount: {PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalIncomingMessageCount}" +
			                                          $" ({PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalIncomingMessageCount / seconds:0} per. sec)";
			GameLevelTotalOutgoingMessageCount.text = $"GameLevelTotalOutgoingMessageCount: {PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalOutgoingMessageCount}" +
			                                          $" ({PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalOutgoingMessageCount / seconds:0} per. sec)";
		}
	}
}
