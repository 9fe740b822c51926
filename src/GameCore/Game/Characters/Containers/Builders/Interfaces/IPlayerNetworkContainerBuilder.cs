/*
 * Builds a player's network container from the player and its view GameObject.
 */
using GameCore.Game.Characters.Player.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Builders.Interfaces
{
    public interface IPlayerNetworkContainerBuilder
    {
        void BuildNetworkWithPlayer(IPlayer player, GameObject playerView);
    }
}
