/*
 * Named network properties with get and set, per-key change subscriptions, a clear-all call and a
 * master flag.
 */
using System;

namespace Network.Interfaces
{
    public interface INetworkProperties : IDisposable
    {
        bool LocalPlayerIsMaster { get; }

        void SetProperty(string propName, object value);
        object GetProperty(string propName);

        void SubscribeChangeProperty(string propName, Action onChange);
        void UnSubscribeChangeProperty(string propName, Action onChange);

        void ClearProperties();
    }
}
