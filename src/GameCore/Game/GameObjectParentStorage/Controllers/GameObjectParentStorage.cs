/*
 * Keeps named root GameObjects for other code to parent objects under, and tears them down so
 * their direct children go back to the pool. Names are unique keys: creating a name twice returns
 * the first object, and attaching to an unknown name leaves the transform at the scene root.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.GameObjectParentStorage.Interfaces;
using GameCore.Game.Pool.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameObjectParentStorage.Controllers
{
    public class GameObjectParentStorage : IGameObjectParentStorage
    {
        private readonly IDictionary<string, GameObject> _storage;
        private readonly IPoolWrapper _poolWrapper;
        
        public GameObjectParentStorage(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
            _storage = new Dictionary<string, GameObject>();
        }
        
        /// <summary>
        /// New roots sit at the world origin.
        /// </summary>
        public GameObject CreateGameObject(string name)
        {
            if (_storage.ContainsKey(name))
            {
                Debug.LogError($"Warning. object {name} - created. Skip create");
                return _storage[name];
            }
            
            var go = new GameObject(name);
            go.transform.position = Vector3.zero;
            
            _storage[name] = go;
            return go;
        }

        public GameObject GetGameObject(string name)
        {
            return _storage.ContainsKey(name) ? _storage[name] : null;
        }

        public void AttachObject(string parentName, Transform transform)
        {
            if (_storage.ContainsKey(parentName))
            {
                transform.SetParent(_storage[parentName].transform);
            }
            else
            {
                Debug.LogError($"Error. Parent object {parentName} - not create. Set null parent.");
                transform.SetParent(null);
            }
        }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void DestroyObject(string name)
        {
            if (_storage.ContainsKey(name))
            {
                // GetComponentsInChildren(true) also returns inactive objects, the root itself and
                // deeper descendants. The parent check keeps only direct children, so only those
                // are handed to the pool.
                var allTransforms = _storage[name].GetComponentsInChildren<Transform>(true);
                foreach (var childTransform in allTransforms)
                {
                    if (childTransform.transform.parent == _storage[name].transform)
                    {
                        _poolWrapper.Despawn(childTransform.gameObject);
                    }
                }
                
                // Unity's Object.Destroy takes effect at the end of the frame, but the name is
                // freed at once, so it can be created again immediately.
                Object.Destroy(_storage[name].gameObject);
                _storage.Remove(name);
            }
        }

        public void DestroyAll()
        {
            // Keys are copied first because DestroyObject removes entries while the loop runs.
            var allNames = _storage.Keys.ToList();
            foreach (var name in allNames)
            {
                DestroyObject(name);
            }
            
            _storage.Clear();
        }
    }
}
