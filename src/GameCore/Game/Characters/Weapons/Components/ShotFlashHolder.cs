/*
 * Shows a muzzle flash briefly for each shot. ShotFlashStart activates the flash object, tilts it
 * to a random Z angle and plays any listed particle systems. Update hides the flash again once a
 * short timer runs out.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Components
{
    public class ShotFlashHolder : MonoBehaviour
    {
        /// <summary>
        /// The flash stays visible for 0.1 seconds of frame time after each start.
        /// </summary>
        private const float ShotFlashTimerValue = 0.1f;
        private const float BaseAngleAxisZ      = 45f;        
        private const float RangeRotationAngle  = 10f;

        [SerializeField] private GameObject _shotFlashHolder;
        [SerializeField] private ParticleSystem[] _particles;

        private float _shotFlashTimer;
        private bool _shotInProcess;

        public void ShotFlashStart()
        {
            ShotFlashSetState(true);
            
            _shotInProcess = true;
            // Starting again while a flash is showing restarts the full 0.1 s timer.
            _shotFlashTimer = ShotFlashTimerValue;
            
            _shotFlashHolder.transform.eulerAngles = ChangeAngleByAxisZ(_shotFlashHolder.transform.eulerAngles);
            
            if (_particles != null)
            {
                foreach (var particle in _particles)
                {
                    particle.Play();
                }
            }
        }

        private void Update()
        {
            if (_shotInProcess)
            {
                _shotFlashTimer -= Time.deltaTime;
                                
                if (_shotFlashTimer <= 0)
                {
                    ShotFlashSetState(false);
                    
                    _shotInProcess = false;
                }
            }
        }

        private Vector3 ChangeAngleByAxisZ(Vector3 current)
        {
            // The Z angle is drawn between 35 and 55 degrees; the X and Y angles are kept.
            current.z = Random.Range(BaseAngleAxisZ - RangeRotationAngle, BaseAngleAxisZ + RangeRotationAngle);
            return current;
        }
        
        private void ShotFlashSetState(bool state)
        {
            _shotFlashHolder.SetActive(state);
        }
    }
}
