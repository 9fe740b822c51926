/*
 * Samples frame rate and network ping during a battle, keeping running sums for averages, a
 * minimum FPS and a maximum ping. StartPerfomanceCounting resets the extremes and turns sampling
 * on. CustomUpdate then takes one sample of each about every 0.3 seconds, and
 * StopPerfomanceCounting clears the sums and counts.
 */
using General.Interfaces;
using GameCore.Game.BattlePerfomace.Interfaces;
using UnityEngine;

namespace GameCore.Game.BattlePerfomace.Controllers
{
    public class BattlePerfomanceController : IBattlePerfomanceController, IUpdatable
    {
        private const float TimeToUpdate = 0.3f;
        /// <summary>
        /// The minimum starts at 60, so GetMinFps never reports more than 60 even when every sample
        /// is higher.
        /// </summary>
        private const float FpsStartMin = 60f;
        private const float PingStartMax = 0f;
        
        private bool _workState;

        private int _framesCount;
        private float _deltaTime;

        private float _fpsCurrent;
        private float _fpsSum;
        private float _fpsMin;
        private int _fpsMeasureCount;

        private float _pingCurrent;
        private float _pingSum;
        private float _pingMax;
        private int _pingMeasureCount;

        public BattlePerfomanceController()
        {
        }

        public void StartPerfomanceCounting()
        {
            _fpsMin = FpsStartMin;
            _pingMax = PingStartMax;
            _workState = true;
        }
        
        public void StopPerfomanceCounting()
        {
            // Min and max are left as they are; only the next start resets them.
            _fpsSum = 0;
            _fpsMeasureCount = 0;
            _pingSum = 0;
            _pingMeasureCount = 0;
            _workState = false;
        }

        /// <summary>
        /// Averages every sample taken since the sums were last cleared.
        /// </summary>
        public int GetAverageFps() => Mathf.RoundToInt(_fpsSum / _fpsMeasureCount);
        public int GetMinFps() => Mathf.RoundToInt(_fpsMin);

        public int GetAveragePing() => Mathf.RoundToInt(_pingSum / _pingMeasureCount);
        public int GetMaxPing() => Mathf.RoundToInt(_pingMax);

        public void CustomUpdate(float deltaTime)
        {
            if (!_workState) return;
            
            _framesCount++;
            // Adds Unity's Time.deltaTime between samples.
            _deltaTime += Time.deltaTime;
            if (_deltaTime > TimeToUpdate)
            {
                UpdateFps();
                UpdatePing();
            }
        }

        private void UpdateFps()
        {
            // For 20 frames over 0.32 s this gives 62.5 FPS. Subtracting 0.3 instead of setting
            // the time to zero carries the leftover 0.02 s into the next window.
            _fpsCurrent = _framesCount / _deltaTime;
            _framesCount = 0;
            _deltaTime -= TimeToUpdate;
            
            if (_fpsCurrent < _fpsMin)
            {
                _fpsMin = _fpsCurrent;
            }

            _fpsMeasureCount++;
            _fpsSum += _fpsCurrent;
        }

        private void UpdatePing()
        {
            // Photon's current round-trip time in milliseconds.
            _pingCurrent = PhotonNetwork.GetPing();
            
            if (_pingCurrent > _pingMax)
            {
                _pingMax = _pingCurrent;
            }

            _pingMeasureCount++;
            _pingSum += _pingCurrent;
        }
    }
}
