/*
 * Creates a polygon bot of the given EBotPolygonType.
 */
using GameCore.Game.Characters.Bots.Enums;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotFactoryPolygon
    {
        IBot CreateBot(EBotPolygonType botType);
    }
}
