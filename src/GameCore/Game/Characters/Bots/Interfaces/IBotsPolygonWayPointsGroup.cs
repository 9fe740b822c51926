/*
 * Group of waypoint bots: alive count, members, and a pair of spawn points for a given bot.
 */
using System.Collections.Generic;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotsPolygonWayPointsGroup
    {
        int BotsAliveCount { get; }
        IList<IBot> GetBotsInGroup();
        KeyValuePair<SpawnPointInfo,SpawnPointInfo> GetPointForBot(IBot bot);
    }
}
