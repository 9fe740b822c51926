/*
 * Reports per-region pings as a dictionary through a callback, with a timeout defaulting to 3, or
 * returns the current ping.
 */
using System;
using System.Collections.Generic;

namespace Network.Interfaces
{
    public interface INetworkPingProvider<TRegion> where TRegion : struct
    {
        void GetPings(TRegion[] regions, Action<IDictionary<TRegion, int>> getPingCallbacks, float timeOut = 3f);
        int GetPing();
    }
}
