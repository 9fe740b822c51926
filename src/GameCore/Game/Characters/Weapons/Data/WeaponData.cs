/*
 * Plain settings for one weapon type. The magazine reads BulletCount as its capacity, BulletName
 * to match ammo stacks, plus ReloadTime and SoundReload. The dispersion behaviors read Dispersion
 * and Cooldown.
 */
using GameCore.Game.Characters.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Data
{
    public class WeaponData
    {
        public EWeaponType WeaponType { get; set; }
        public string WeaponName { get; set; }
        public Sprite WeaponIcon { get; set; }
        public string BulletName { get; set; }
        public int BulletCount { get; set; }
        public int PelletsCount { get; set; }
        public int Damage { get; set; }
        public float Cooldown { get; set; }
        public float ReloadTime { get; set; }
        public float Dispersion { get; set; }

        public string SoundShot { get; set; }
        public string SoundReload { get; set; }
        public string SoundBulletImpact { get; set; }

        public bool Enable { get; set; }
    }
}
