/*
 * Carries the texts, prices, icons and button state from the skip dialog controller to its view as
 * the Show event payload. The setters are internal, so only this assembly fills it.
 */
using UnityEngine;

namespace General.DailyTasks.Lobby.Data
{
    public class DailyTaskSkipMessageWindowData
    {
        public bool ButtonApplyEnable { get; internal set; }
        public bool IsShowSkipPrice { get; internal set; }
        
        public int PriceComplited { get; internal set; }
        public int PriceSkip { get; internal set; }
        
        public Sprite SpriteComplitedIcon { get; internal set; }
        public Sprite SpriteSkipIcon { get; internal set; }
        
        public string Message { get; internal set; }
        public string MessageComplited { get; internal set; }
        public string MessageSkip { get; internal set; }
    }
}
