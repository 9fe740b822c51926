/*
 * Answers the airplane spawn point request by gathering the active transforms under
 * _spawnPointsParent and sending them back on the same GetSpawnPoints key. The binder is disposed
 * when this object is destroyed.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
	public class SpawnPointProviderAirplaneView : MonoBehaviour, IView<ESpawnPointProviderAirplaneLogicUnit>
	{
		[SerializeField] private Transform _spawnPointsParent;
		
		private Transform[] _spawnPoints;
		
		private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, GetSpawnPoints);
		}


		private void GetSpawnPoints(object someObject)
		{
			// GetComponentsInChildren also returns the parent and deeper descendants, so the
			// parent is filtered out here; the false argument skips inactive objects.
			_spawnPoints = _spawnPointsParent.GetComponentsInChildren<Transform>(false).Where(t => t != _spawnPointsParent.transform).ToArray();
			_binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, _spawnPoints);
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
