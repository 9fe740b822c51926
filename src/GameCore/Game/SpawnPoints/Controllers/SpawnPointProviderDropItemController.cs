/*
 * Serves drop item spawn points, loaded through a binder like the other providers, and picks free
 * points by keeping away from the drop items the mediator currently reports.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.SpawnPoints.Enums;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Controllers
{
	public class SpawnPointProviderDropItemController : ISpawnPointProviderDropItem, ILogic<ESpawnPointProviderDropItemLogicUnit>
	{
		private IBinder<ESpawnPointProviderDropItemLogicUnit> _binder;

		private Transform[] _spawnPoints;
		private SpawnPointInfo[] _spawnPointsInfo;

		private readonly IDropItemMediator _dropItemMediator;
		
		public SpawnPointProviderDropItemController(IDropItemMediator dropItemMediator)
		{
			_dropItemMediator = dropItemMediator;
		}

		public void BinderInitialize(IBinder<ESpawnPointProviderDropItemLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints, o =>
			{
				_spawnPoints = (Transform[])o;
			});
		}

		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderDropItemLogicUnit.GetSpawnPoints);

			_spawnPointsInfo = _spawnPoints.Select(p => new SpawnPointInfo(p.position, p.rotation, p.name)).ToArray();
		}

		public SpawnPointInfo GetRandomSpawnPoint()
		{
			SpawnPointInfo spawnPointInfo = _spawnPointsInfo[UnityEngine.Random.Range(0, _spawnPointsInfo.Length)];

			return spawnPointInfo;
		}
		
		public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
		{
			IEnumerable<IDropItem> items = _dropItemMediator.GetDropItems();
			
			// With no items, every point is free, so a random one is taken below.
			if (items.Any())
			{
				// Keeps the points whose nearest item is at least minDistance away; with a
				// minDistance of 5, a point whose nearest item is 3 away is dropped and one at 7
				// is kept.
				SpawnPointInfo[] pointsForSpawn = _spawnPointsInfo
					.Where(s => items.Min(p => Vector3.Distance(p.Position, s.Position)) >= minDistance)
					.ToArray();

				// Sorting by a random key picks a random kept point; if no point qualifies, the
				// point whose nearest item is farthest away is used, which gives the best spacing
				// available.
				SpawnPointInfo pointForSpawn = pointsForSpawn.Length > 0 ? pointsForSpawn.OrderBy(s => UnityEngine.Random.value).FirstOrDefault() : _spawnPointsInfo.OrderByDescending(s => items.Min(p => Vector3.Distance(p.Position, s.Position))).FirstOrDefault();
					
				return pointForSpawn;
			}
			
			SpawnPointInfo spawnPointInfo = _spawnPointsInfo.OrderBy(s => UnityEngine.Random.value).FirstOrDefault();
			
			return spawnPointInfo;
		}

		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints() => _spawnPointsInfo;
	}
}
