/*
 * Exposes coroutine start, stop and stop-all as delegates, plus physics queries: a raycast and two
 * linecasts, one filtered by a layer mask and one returning the hit.
 */
using System.Collections;
using System;
using UnityEngine;

namespace Unity.API.Interfaces
{
    public delegate Coroutine StartCoroutineDelegate(IEnumerator enumerator);
    
    public interface IUnityAPI
    {
        StartCoroutineDelegate StartCoroutineDelegate { get; }
        Action<IEnumerator> StopCoroutineDelegate { get; }
        Action StopAllCoroutines { get; }

        bool PhysicsRaycast(Ray ray, out RaycastHit hitInfo, float maxDistance);
        bool PhysicsLinecast(Vector3 start, Vector3 end, int layerMask);
        bool PhysicsLinecast(Vector3 start, Vector3 end, out RaycastHit hitInfo);
    }
}
