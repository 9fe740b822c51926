/*
 * Exposes Unity's scaled seconds since startup behind ITimeProvider.
 */
using General.TimeProvider.Interfaces;
using UnityEngine;

namespace General.TimeProvider
{
    internal class UnityTimeProvider : ITimeProvider
    {
        public float Time => UnityEngine.Time.time;
    }
}
