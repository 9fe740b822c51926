/*
 * Builds the map for a player within bounds given by north-east and south-west corners.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using UnityEngine;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IMapBuilder
    {
        void Build(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
