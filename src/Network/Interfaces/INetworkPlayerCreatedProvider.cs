/*
 * Lets listeners subscribe to player creation and receive the nickname and GameObject. OnPlayerDie
 * carries a killer id and a target id.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using UnityEngine;

namespace Network.Interfaces
{
    public delegate void OnPlayerDie(int killer, int target);
    public delegate void NetworkPlayerCreatedDeleage(string nickname, GameObject playerObject);
    
    public interface INetworkPlayerCreatedProvider : IDisposable
    {
        void Subscribe(NetworkPlayerCreatedDeleage onPlayerCreated);
        void UnSubscibe(NetworkPlayerCreatedDeleage onPlayerCreated);
    }
}
