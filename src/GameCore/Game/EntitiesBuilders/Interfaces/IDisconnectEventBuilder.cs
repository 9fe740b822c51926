/*
 * Builds disconnect handling for a player and triggers the disconnection.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IDisconnectEventBuilder
    {
        void Build(IPlayer player);
        void Diconnect();
    }
}
