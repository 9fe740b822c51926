/*
 * Polygon bot spawning by bot type: stand and area bots are handled one at a time, and waypoint
 * bots as a group, each with a matching respawn setup.
 */
namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotSpawnerPolygon
    {
        void ConfigureStandBotRespawn(IBot bot);
        void ConfigureAreaBotRespawn(IBot bot);
        void ConfigureWayBotsGroupRespawn(IBotsPolygonWayPointsGroup botsWayPointsGroup);
        void SpawnStandBot(IBot bot);
        void SpawnAreaBot(IBot bot);
        void SpawnWayBotsGroup(IBotsPolygonWayPointsGroup wayPointsGroup);
    }
}
