/*
 * Holds one armor definition as read from the armor JSON; the empty constructor lets the JSON
 * mapper create instances.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Armor.Data
{
    public class ArmorData
    {
        public ArmorData()
        {
        }

        public string Name { get; set; }

        public Sprite Icon { get; set; }

        public int RestoredArmor { get; set; }

        public float ChanceToDrop { get; set; }
    }
}
