/*
 * Supplies drop item spawn transforms: on a GetSpawnPoints request it lists the active objects
 * beneath _spawnPointsParent and replies on that key with the array. The incoming payload is
 * ignored.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
	public class SpawnPointProviderDropItemView : MonoBehaviour, IView<ESpawnPointProviderDropItemLogicUnit>
	{
		[SerializeField] private Transform _spawnPointsParent;

		private Transform[] _spawnPoints;

		private IBinder<ESpawnPointProviderDropItemLogicUnit> _binder;


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderDropItemLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints, GetSpawnPoints);
		}


		private void GetSpawnPoints(object someObject)
		{
			// Nested grandchildren are included too, since the search is recursive; only the
			// parent's own transform is excluded.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
			                                 .Where(t => t != _spawnPointsParent.transform)
			                                 .ToArray();
			_binder.InvokeEvent(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints, _spawnPoints);
		}
		#endregion


		#region MonoBehaviour
		public void OnDestroy()
		{
			// The null check covers destruction before BinderInitialize was called.
			_binder?.Dispose();
		}
		#endregion
	}
}
