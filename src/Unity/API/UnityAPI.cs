/*
 * Exposes the MonoBehaviour coroutine calls and Physics ray and line casts through IUnityAPI, so
 * code given the interface can run coroutines and cast rays without being a MonoBehaviour itself.
 */
using System;
using System.Collections;
using Unity.API.Interfaces;
using UnityEngine;

namespace Unity.API
{
    public class UnityAPI : MonoBehaviour, IUnityAPI
    {
        public StartCoroutineDelegate StartCoroutineDelegate => StartCoroutine;
        public Action<IEnumerator> StopCoroutineDelegate => StopCoroutine;
        /// <summary>
        /// Implemented explicitly because a public property of this name would hide the inherited
        /// StopAllCoroutines method that it returns.
        /// </summary>
        Action IUnityAPI.StopAllCoroutines => StopAllCoroutines;

        public bool PhysicsRaycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Raycast(ray, out hitInfo, maxDistance);
        }

        public bool PhysicsLinecast(Vector3 start, Vector3 end, int layerMask)
        {
            return Physics.Linecast(start, end, layerMask);
        }

        public bool PhysicsLinecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Physics.Linecast(start, end, out hitInfo);
        }
    }
}
