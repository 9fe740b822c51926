// Stands in for Photon PUN 1's extension methods (Extensions.cs): GetPhotonView, GetActive and the AlmostEquals
// comparisons of floats, vectors and rotations within a tolerance.
using System;
using UnityEngine;

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject gameObject)
    {
        return gameObject.GetComponent<PhotonView>();
    }

    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }

    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        return Math.Abs(target - second) < floatDiff;
    }

    public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
    {
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    public static bool AlmostEquals(this Quaternion target, Quaternion second, float maxAngle)
    {
        var dot = Math.Min(Math.Abs(Quaternion.Dot(target, second)), 1f);
        return Math.Acos(dot) * 2.0 * 180.0 / Math.PI < maxAngle;
    }
}
