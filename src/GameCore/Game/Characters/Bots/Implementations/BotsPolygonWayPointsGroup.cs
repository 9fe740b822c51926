/*
 * Pairs each bot of a way group with a start point and a waypoint, matched by list position: the
 * bot at index 0 gets the pair at index 0, and so on. The lists are stored as given, and
 * GetBotsInGroup returns that same bot list. BotsAliveCount scans the list on each read.
 */
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotsPolygonWayPointsGroup : IBotsPolygonWayPointsGroup
    {
        private readonly IDictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayBotsWithTheirPoints;
        private readonly IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> _wayPoints;
        private readonly IList<IBot> _bots;

        public int BotsAliveCount => _bots.Count(b => b.Model.IsLive);

        public BotsPolygonWayPointsGroup(IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>> wayPoints, IList<IBot> bots)
        {
            _wayPoints = wayPoints;
            _bots = bots;

            _wayBotsWithTheirPoints = new Dictionary<IBot, KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();
            if (_wayPoints.Count != _bots.Count)
            {
                // Mismatched counts throw before any pairing, so every bot in a constructed group
                // has a pair.
                throw new Exception("Error. Bots count should be equal to points count");
            }

            BindBotsWithPoints();
        }

        private void BindBotsWithPoints()
        {
            for (var index = 0; index < _bots.Count; index++)
            {
                // Dictionary.Add throws on a duplicate key, so a bot that appears twice in the
                // list makes construction fail.
                _wayBotsWithTheirPoints.Add(_bots[index], _wayPoints[index]);
            }
        }

        public IList<IBot> GetBotsInGroup()
        {
            return _bots;
        }

        public KeyValuePair<SpawnPointInfo, SpawnPointInfo> GetPointForBot(IBot bot)
        {
            if (_wayBotsWithTheirPoints.ContainsKey(bot))
            {
                return _wayBotsWithTheirPoints[bot];
            }
            else
            {
                throw new Exception("Error. There is no point for this bot");
            }
        }
    }
}
