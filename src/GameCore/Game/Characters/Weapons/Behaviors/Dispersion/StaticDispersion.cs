/*
 * Gives a shot spread that ignores firing history. Each call returns a random offset, with every
 * axis drawn independently between minus and plus the Dispersion of the set WeaponData.
 */
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Behaviors.Dispersion
{
    public class StaticDipersion : IDispersionBehavior
    {
        private WeaponData _weaponData;
        
        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }
        
        public void Shoot()
        {
        }

        /// <summary>
        /// SetWeaponData must run first. For example, Dispersion 0.05 gives each axis a value in
        /// the range -0.05 to 0.05.
        /// </summary>
        public Vector3 CalculateDispersion()
        {
            return new Vector3(Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion));
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
        }
    }
}
