/*
 * Holds airplane spawn points for the walking camera as SpawnPointInfo values built from the
 * view's transforms, and serves them at random or by Id. The array is filled only by the listener
 * registered in BinderInitialize, when a Transform array arrives on GetSpawnPointsFromView.
 */
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameCore.Game.SpawnPoints.Controllers
{
	public class SpawnPointProviderWalkingCameraController : ISpawnPointProviderWalkingCamera, ILogic<ESpawnPointProviderWalkingCameraLogicUnit>
	{
		private Transform[] _spawnPointsTransform;
		private SpawnPointInfo[] _spawnPointsInfo;

		private IBinder<ESpawnPointProviderWalkingCameraLogicUnit> _binder;


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderWalkingCameraLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPointsFromView, GetSpawnPointsFromView);
		}


		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderWalkingCameraLogicUnit.GetSpawnPoints, null);
		}
		#endregion


		#region ISpawnPointProviderWalkingCamera
		public SpawnPointInfo GetRandomAirplaneSpawnPoint()
		{
			return _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
		}


		/// <summary>
		/// Id is the transform name given at construction; the first match is returned, or null
		/// when no name matches.
		/// </summary>
		public SpawnPointInfo GetSpawnPointById(string id)
		{
			var point = _spawnPointsInfo.FirstOrDefault(s => s.Id == id);
			return point;
		}


		private void GetSpawnPointsFromView(object someObject)
		{
			_spawnPointsTransform = someObject as Transform[];
			// The Transform constructor copies position and rotation once, so later moves of the
			// transforms are not reflected.
			_spawnPointsInfo = _spawnPointsTransform.Select(p => new SpawnPointInfo(p, p.name)).ToArray();
		}
		#endregion
	}
}
