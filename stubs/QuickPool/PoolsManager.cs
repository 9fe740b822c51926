// Stand-in for QuickPool (the pooling package): PoolsManager.Spawn/Despawn by pool name.
// A pool's prefab is Resources/Pool/<name>.prefab; a despawned object is deactivated and kept for the next Spawn of its name.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
    public static class PoolsManager
    {
        private const string PrefabsPath = "Pool/";

        private static readonly Dictionary<string, Stack<GameObject>> _despawned = new Dictionary<string, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, string> _spawned = new Dictionary<GameObject, string>();

        public static GameObject Spawn(string name, Vector3 position, Quaternion rotation)
        {
            GameObject go = null;

            if (_despawned.TryGetValue(name, out var stack))
            {
                while (go == null && stack.Count > 0)
                {
                    go = stack.Pop();
                }
            }

            if (go == null)
            {
                var prefab = Resources.Load<GameObject>(PrefabsPath + name);

                if (prefab == null)
                {
                    return null;
                }

                go = Object.Instantiate(prefab, position, rotation);
                go.name = name;
            }
            else
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
            }

            _spawned[go] = name;

            return go;
        }

        public static void Despawn(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            if (!_spawned.TryGetValue(go, out var name))
            {
                Object.Destroy(go);
                return;
            }

            _spawned.Remove(go);
            go.SetActive(false);

            if (!_despawned.TryGetValue(name, out var stack))
            {
                _despawned[name] = stack = new Stack<GameObject>();
            }

            stack.Push(go);
        }
    }
}
