/*
 * Lists landing area spawn transforms for the logic side: when GetSpawnPoints arrives, every
 * active descendant of _spawnPointsParent, without the parent itself, is collected and sent back
 * under the same key.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
	public class SpawnPointProviderLandingAreaView : MonoBehaviour, IView<ESpawnPointProviderLandingAreaLogicUnit>
	{
		[SerializeField] private Transform _spawnPointsParent;

		private Transform[] _spawnPoints;

		private IBinder<ESpawnPointProviderLandingAreaLogicUnit> _binder;


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderLandingAreaLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, GetSpawnPoints);
		}


		private void GetSpawnPoints(object someObject)
		{
			// Passing false leaves out inactive objects, so disabling a child in the scene removes
			// that spawn point.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false)
			                                 .Where(t => t != _spawnPointsParent.transform)
			                                 .ToArray();
			// The array is rebuilt on each request.
			_binder.InvokeEvent(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, _spawnPoints);
		}
		#endregion


		#region MonoBehaviour
		public void OnDestroy()
		{
			_binder?.Dispose();
		}
		#endregion
	}
}
