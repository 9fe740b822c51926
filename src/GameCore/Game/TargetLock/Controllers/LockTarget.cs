/*
 * Tracks an aim point on a target character for the owner. Each CustomUpdate predicts where the
 * target will be from the distance between the two characters and the target's velocity. It then
 * sets a randomly jittered Position and a smoothed LerpPosition. UnlockMagniture is only stored
 * here; nothing in this class reads it.
 */
using System;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.TargetLock.Controllers
{
    public class LockTarget : ILockTarget
    {
        public Vector3 Position { get; private set; }
        public Vector3 LerpPosition { get; private set; }
        public float UnlockMagniture { get; set; }

        private const float DefaultDispersion = 0.3f;
        
        private readonly Vector3 _upOffset;
        private readonly ICharacter _ownerPlayer;
        private readonly ICharacter _targetPlayer;
        private readonly float _dipersion;
        
        private Vector3 TargetPosition => _targetPlayer.Position + _upOffset;
        
        public LockTarget(ICharacter ownerPlayer, ICharacter targetPlayer,  float dipersion)
        {
            _ownerPlayer = ownerPlayer;
            _targetPlayer = targetPlayer;
            _dipersion = dipersion;

            // The aim point sits 1.6 units above the target's position, through TargetPosition.
            _upOffset = Vector3.up * 1.6f;

            Position = TargetPosition;
            LerpPosition = TargetPosition;

            // A dispersion argument of exactly zero falls back to 0.3.
            if (_dipersion == 0)
            {
                _dipersion = DefaultDispersion;
            }
        }

        private Vector3 CalculatePredictPosition()
        {
            var distanceForSmooth = 100f;
            
            var distance = Vector3.Distance(_ownerPlayer.Model.ViewPosition, _targetPlayer.Model.ViewPosition);
             
            // The lead factor t*s = (2 - d/100)(d/100) is 0 at d = 0, peaks at 1 when d = 100, and
            // returns to 0 at d = 200. For example, d = 50 gives 1.5 * 0.5 = 0.75 times the
            // velocity.
            var t = 2f - distance / distanceForSmooth;

            var s = distance / distanceForSmooth;
            
            var outpPos = TargetPosition + _targetPlayer.Model.Velocity * t * s;
            
            return outpPos;
        }

        public void CustomUpdate(float deltaTime)
        {
            var predictPosition = CalculatePredictPosition();

            // Position gets a random offset of length _dipersion every frame. LerpPosition moves 5
            // * Time.deltaTime of the way toward the prediction without jitter. Note that it reads
            // Time.deltaTime, not the deltaTime parameter.
            Position = predictPosition + UnityEngine.Random.onUnitSphere * _dipersion;
            LerpPosition = Vector3.Lerp(LerpPosition, predictPosition, Time.deltaTime*5);
        }
    }
}
