/*
 * Tracks an angle around one axis, read from the transform's Euler angles and kept within the
 * SetClamp bounds. Rotate returns a rotation with only that axis's component replaced and does not
 * apply it, so the caller must set it on the transform.
 */
using UnityEngine;

namespace Unity.Components
{
    /// <summary>
    /// Поворачивает трансформ вокруг одной оси в пределах заданных углов.
    /// </summary>
    public class TransformRotator
    {
        private readonly Transform _transform;
        private readonly Vector3 _axis;
        private readonly bool _local;

        private float _angle;
        /// <summary>
        /// By default the bounds span the whole turn. SetClamp does not clamp the current angle;
        /// that happens only on the next Rotate.
        /// </summary>
        private float _minAngle = -180f;
        private float _maxAngle = 180f;

        public TransformRotator(Transform transform, Vector3 axis, bool local)
        {
            _transform = transform;
            _axis = axis;
            _local = local;

            UpdateAngles();
        }

        public void SetClamp(float minAngle, float maxAngle)
        {
            _minAngle = minAngle;
            _maxAngle = maxAngle;
        }

        public void UpdateAngles()
        {
            var angle = Vector3.Dot(GetEulerAngles(), _axis) % 360f;
            // The angle is read from the transform only here, so after the transform turns
            // elsewhere, UpdateAngles must run again or Rotate goes on from the old angle.
            // Example: an Euler x of 350 on axis (1,0,0) gives 350, which is stored as -10.
            _angle = angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        public Quaternion Rotate(float deltaAngle)
        {
            _angle = Mathf.Clamp(_angle + deltaAngle, _minAngle, _maxAngle);

            var eulerAngles = GetEulerAngles();
            // Example: Euler (10, 30, 0), axis (0,1,0) and an angle of -20 give (10, -20, 0).
            return Quaternion.Euler(eulerAngles - _axis * Vector3.Dot(eulerAngles, _axis) + _axis * _angle);
        }

        private Vector3 GetEulerAngles()
        {
            return _local ? _transform.localEulerAngles : _transform.eulerAngles;
        }
    }
}
