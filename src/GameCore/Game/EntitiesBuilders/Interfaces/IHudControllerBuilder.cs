/*
 * Builds the HUD controller for a player.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IHudControllerBuilder
    {
        void Build(IPlayer player);
    }
}
