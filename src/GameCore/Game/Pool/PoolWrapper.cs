/*
 * Wraps the static pool manager behind an interface, spawning objects by prefab name and
 * reparenting what it spawns.
 */
using GameCore.Game.Pool.Interfaces;
using QuickPool;
using UnityEngine;

namespace GameCore.Game.Pool
{
	public class PoolWrapper : IPoolWrapper
	{
		public GameObject Spawn(string prefabName, Vector3 position, Transform parent = null)
		{
			return Spawn(prefabName, position, Quaternion.identity, parent);
		}

		public GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			var go = PoolsManager.Spawn(prefabName, position, rotation);

			if (go == null)
			{
				return null;
			}

			// A null parent moves the object to the scene root.
			go.transform.SetParent(parent);

			return go;
		}

		public void Despawn(GameObject gameObject)
		{
			PoolsManager.Despawn(gameObject);
		}
	}
}
