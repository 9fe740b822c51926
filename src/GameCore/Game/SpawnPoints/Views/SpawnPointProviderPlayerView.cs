/*
 * Provides the player spawn transforms that SpawnPointProviderPlayerController converts in its
 * Initialize: a request on GetSpawnPoints is answered under the same key with the active
 * descendants of _spawnPointsParent.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
	public class SpawnPointProviderPlayerView : MonoBehaviour, IView<ESpawnPointProviderPlayerLogicUnit>
	{
		[SerializeField] private Transform _spawnPointsParent;

		private Transform[] _spawnPoints;

		private IBinder<ESpawnPointProviderPlayerLogicUnit> _binder;


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderPlayerLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, GetSpawnPoints);
		}


		private void GetSpawnPoints(object someObject)
		{
			// The parent transform is removed because GetComponentsInChildren includes the object
			// it is called on.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
			                                 .Where(t => t != _spawnPointsParent.transform)
			                                 .ToArray();
			_binder.InvokeEvent(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, _spawnPoints);
		}
		#endregion


		#region MonoBehaviour
		public void OnDestroy()
		{
			// Releases the binder when this MonoBehaviour is destroyed, and skips this if it was
			// never set.
			_binder?.Dispose();
		}
		#endregion
	}
}
