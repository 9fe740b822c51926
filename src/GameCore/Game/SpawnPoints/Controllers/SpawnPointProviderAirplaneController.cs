/*
 * Serves airplane spawn points. A binder supplies scene transforms, Initialize copies them into
 * position, rotation and name records, and callers then draw a random point, the point farthest
 * from a position, or a point by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Controllers
{
	public class SpawnPointProviderAirplaneController : ISpawnPointProviderAirplane, ILogic<ESpawnPointProviderAirplaneLogicUnit>
	{
		private IBinder<ESpawnPointProviderAirplaneLogicUnit> _binder;

		private Transform[] _spawnPoints;
		private SpawnPointInfo[] _spawnPointsInfo;
		
		/// <summary>
		/// Must run before Initialize; the listener stores the transforms the binder delivers for
		/// GetSpawnPoints.
		/// </summary>
		public void BinderInitialize(IBinder<ESpawnPointProviderAirplaneLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints, o=>
			{
				_spawnPoints = (Transform[])o;
			});
		}
		
		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderAirplaneLogicUnit.GetSpawnPoints);
			
			// A snapshot of the transforms at this moment, so later movement of a transform is not
			// seen.
			_spawnPointsInfo = _spawnPoints.Select(p => new SpawnPointInfo(p.position, p.rotation, p.name)).ToArray();
		}

		public SpawnPointInfo GetRandomAirplaneSpawnPoint()
		{
			SpawnPointInfo spawnPointInfo = _spawnPointsInfo[UnityEngine.Random.Range(0, _spawnPointsInfo.Length)];

			return spawnPointInfo;
		}
		
		public SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position)
		{
			// Sorts by straight-line distance, largest first, and takes the first entry, which is
			// the point farthest from position.
			SpawnPointInfo spawnPointInfo = _spawnPointsInfo.OrderByDescending(s => Vector3.Distance(s.Position, position)).FirstOrDefault();
			
			return spawnPointInfo;
		}

		public SpawnPointInfo GetSpawnPointById(string id) =>
			_spawnPointsInfo.FirstOrDefault(s => s.Id == id);

		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints() => _spawnPointsInfo;
	}
}
