/*
 * Carries one shot's origin, direction, bullet and time as plain settable properties.
 */
using GameCore.Game.Characters.Bullets.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Data
{
    public class NetworkShotData
    {
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
        public IBullet Bullet { get; set; }
        public double ShotTime { get; set; }
    }
}
