/*
 * Settings for one aid kit as read from JSON. Cooldown is the use time AidKit counts down, and
 * RestoredHp, MaxPlayerHp and RestoreTime are passed to the finish callback.
 */
using UnityEngine;

namespace GameCore.Game.Characters.AidKits.Data
{
    public class AidKitData
    {
        public string Name { get; set; }
        public Sprite Icon { get; set; }
        public float Cooldown { get; set; }
        public int RestoredHp { get; set; }
        public int MaxPlayerHp { get; set; }
        public float RestoreTime { get; set; }
        public float ChanceToDrop { get; set; }
        public int Quantity { get; set; }
    }
}
