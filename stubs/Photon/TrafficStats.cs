// Stands in for Photon's traffic statistics (ExitGames TrafficStats / TrafficStatsGameLevel) as PUN 1's
// networkingPeer exposes them: counted by the stand-in client while PhotonNetwork.NetworkStatisticsEnabled is on.
using System.Collections;

public class TrafficStats
{
    private const int PacketHeaderBytes = 12;

    public int TotalPacketBytes { get; private set; }

    public int TotalPacketCount { get; private set; }

    internal void Count(object content)
    {
        // One packet per message, whereas Photon puts several commands into one UDP packet, so its
        // counts run lower.
        TotalPacketCount++;
        TotalPacketBytes += PacketHeaderBytes + Size(content);
    }

    // Approximate wire size of a Photon-serialized value (type byte + payload).
    private static int Size(object value)
    {
        switch (value)
        {
            case null:
                return 1;
            case string s:
                return 3 + System.Text.Encoding.UTF8.GetByteCount(s);
            case bool _:
            case byte _:
                return 2;
            case short _:
                return 3;
            case int _:
            case float _:
                return 5;
            case long _:
            case double _:
                return 9;
            case IDictionary dictionary:
                var dictionarySize = 3;
                foreach (DictionaryEntry entry in dictionary)
                {
                    dictionarySize += Size(entry.Key) + Size(entry.Value);
                }
                return dictionarySize;
            case IEnumerable items:
                var size = 3;
                foreach (var item in items)
                {
                    size += Size(item);
                }
                return size;
            default:
                return 13;
        }
    }
}

public class TrafficStatsGameLevel
{
    public int TotalIncomingMessageCount { get; internal set; }

    public int TotalOutgoingMessageCount { get; internal set; }

    // The stand-in keeps no maximum (longest-interval) counters, so there is nothing to reset here.
    public void ResetMaximumCounters()
    {
    }
}
