/*
 * Publishes player join, leave and master-change events and custom byte-keyed events, and lets any
 * peer or the master raise events to a target group.
 */
using System;
using System.Collections.Generic;

namespace Network.Interfaces
{
    /// <summary>
    /// Handlers receive the event id, its byte-keyed payload and the sender's id.
    /// </summary>
    public delegate void NetworkEventDelegate(byte eventId, IDictionary<byte, object> content, int senderId);
    
    public interface INetworkEventSystem : IDisposable
    {
        event Action<int> OnPlayerConnected;
        event Action<int> OnPlayerDisconnected;
        event NetworkEventDelegate OnReciveEvent;
        event Action<int> OnChangeMaster;
        
        bool LocalPlayerIsMaster { get; }
        
        void RaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup);
        void MasterRaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup);
    }
}
