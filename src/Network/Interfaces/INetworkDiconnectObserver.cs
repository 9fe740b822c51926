/*
 * Configures disconnect detection: a ping limit with a timeout defaulting to 3, a background
 * timeout, a switch for ping-based checks, and the callback to run.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using UnityEngine;

namespace Network.Interfaces
{
    public interface INetworkDiconnectObserver
    {
        void SetMaxPingForDisconnect(int maxPing, float timeOut = 3f);
        void SetDisconnectBackgroundTimeout(float timeout);
        void SetDisconnectByPingEnable(bool enable);
        void SetDisconnectCallback(Action onDisconnect);
    }
}
