/*
 * Grows shot spread under sustained fire and lets it fade after a pause. Shoot adds to a spread
 * factor that is kept between 0 and 1. CustomUpdate lowers the factor once 1.5 cooldowns have
 * passed since the last shot. CalculateDispersion scales a random per-axis offset by that factor.
 * The instance registers with the event mediator when constructed and unregisters in Dispose;
 * SetWeaponData must run before Shoot or CalculateDispersion, which throw otherwise.
 */
using System;
using GameCore.Game.Characters.Weapons.Behaviors.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using General.Interfaces;
using General.TimeProvider.Interfaces;
using General.UnityEventMediator;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Behaviors.Dispersion
{
    public class TimeSmoothDipersion : IDispersionBehavior
    {
        private const float DipersionSpeed = 5f;
        
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly ITimeProvider       _timeProvider;
        private          float               _lastShotTime;
        /// <summary>
        /// Spread factor in the range 0 to 1 that multiplies the random offset; it starts at 0,
        /// giving no spread until a shot raises it.
        /// </summary>
        private          float               _dipersionValue;
        
        private WeaponData _weaponData;

        public TimeSmoothDipersion(IUnityEventMediator unityEventMediator,
                                   ITimeProvider timeProvider)
        {
            _unityEventMediator = unityEventMediator;
            _timeProvider = timeProvider;

            _unityEventMediator.Register(this);
        }
        
        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        public void Shoot()
        {
            if (_weaponData == null)
            {
                throw new Exception("Error. Need set WeaponData");
            }
            
            if (_lastShotTime <= _timeProvider.Time + _weaponData.Cooldown * 1.5f)
            {
                // Each counted shot adds Dispersion times 5. For example, Dispersion 0.04 adds
                // 0.2, so five shots reach the cap of 1.
                _dipersionValue += _weaponData.Dispersion * DipersionSpeed;
            }

            _dipersionValue = Mathf.Clamp01(_dipersionValue);
            _lastShotTime = _timeProvider.Time;
        }

        public Vector3 CalculateDispersion()
        {
            if (_weaponData == null)
            {
                throw new Exception("Error. Need set WeaponData");
            }

            return new Vector3(UnityEngine.Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                                  UnityEngine.Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion),
                                  UnityEngine.Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion)) * _dipersionValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_weaponData == null)
            {
                return;
            }

            if (_dipersionValue > 0 && _timeProvider.Time >= _lastShotTime + _weaponData.Cooldown * 1.5f)
            {
                // The factor decays by one unit per second of deltaTime, so a full factor of 1
                // falls to 0 after one second without shooting.
                _dipersionValue = Mathf.Clamp01(_dipersionValue - deltaTime);
            }
        }

        public void Dispose()
        {
            _unityEventMediator.UnRegister(this);
        }
    }
}
