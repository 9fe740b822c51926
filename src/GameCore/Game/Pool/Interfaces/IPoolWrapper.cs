/*
 * Declares spawning of GameObjects by prefab name at a position, with an optional rotation and
 * parent, and their removal through Despawn.
 */
using UnityEngine;

namespace GameCore.Game.Pool.Interfaces
{
    public interface IPoolWrapper
    {
        GameObject Spawn(string prefabName, Vector3 position, Transform parent = null);
        GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent = null);
        void Despawn(GameObject gameObject);
    }
}
