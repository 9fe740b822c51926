/*
 * Owns the bots in a dictionary keyed by bot id and destroys each bot as it is taken out. Adding a
 * bot whose id is already present is ignored, and removing an unknown id does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Bots.Interfaces;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotMediator : IBotMediator
    {
        private readonly IDictionary<int, IBot> _bots;

        public BotMediator()
        {
            _bots = new Dictionary<int, IBot>();
        }

        public int BotCounts => _bots.Count;

        public void AddBot(IBot bot)
        {
            if (!_bots.ContainsKey(bot.Id))
                _bots.Add(bot.Id, bot);
        }

        public void RemoveBot(IBot bot)
        {
            if (_bots.ContainsKey(bot.Id))
            {
                bot.Destroy();
                _bots.Remove(bot.Id);
            }
        }

        public void RemoveBot(int id)
        {
            if (_bots.ContainsKey(id))
            {
                _bots[id].Destroy();
                _bots.Remove(id);
            }
        }

        public void RemoveRandomBot()
        {
            if (_bots.Count > 0)
            {
                // Dictionary enumeration order decides which bot goes, so the removed bot is
                // whichever entry comes first, not a random draw.
                var kp = _bots.FirstOrDefault();
                kp.Value.Destroy();
                _bots.Remove(kp.Key);
            }
        }

        public void RemoveAllBots()
        {
            foreach (var kp in _bots)
                kp.Value.Destroy();
            // Every bot is destroyed first and the dictionary is cleared only after the loop, so
            // the collection does not change while it is being enumerated.
            _bots.Clear();
        }

        public IEnumerable<IBot> GetBots()
        {
            // Returns the live value collection, so later adds and removes show up in it.
            return _bots.Values;
        }

        public IBot GetBotById(int id)
        {
            return _bots.ContainsKey(id) ? _bots[id] : null;
        }

        public void HideAllBots()
        {
            foreach (var bot in _bots.Values)
            {
                bot.ControllersContainer.AvatarController.SetVisible(false);
                bot.WeaponsContainer.SetWeaponsVisibleState(false);
            }
        }
    }
}
