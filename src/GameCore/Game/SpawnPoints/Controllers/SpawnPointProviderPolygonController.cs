/*
 * Collects the polygon scene's player, drop item, area, stand and way points from its view and
 * serves them to callers, choosing stand points away from living characters. BinderInitialize
 * registers one listener per point category. Initialize then sends GetPoints, and the view answers
 * with five separate events whose payloads are stored as received. The getters return these stored
 * collections themselves, and the fields stay null until the replies arrive.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.SpawnPoints.Enums;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GameCore.Game.SpawnPoints.Controllers
{
	public class SpawnPointProviderPolygonController : ISpawnPointProviderPolygon, ILogic<ESpawnPointProviderPolygonLogicUnit>
	{
		private readonly ICharactersStorage _charactersStorage;

		private SpawnPointInfo _playerPoint;

		private IList<SpawnPointInfo> _dropItemsPoints;
		private IList<SpawnPointInfo> _areaPoints;
		private IList<SpawnPointInfo> _standPoints;

		/// <summary>
		/// Each inner list is one group, and each pair holds a start point as Key and a finish
		/// point as Value.
		/// </summary>
		private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayPointsGroups;

		private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;


		public SpawnPointProviderPolygonController(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, someObject =>
			{
				_playerPoint = (SpawnPointInfo)someObject;
			});
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, someObject =>
			{
				_dropItemsPoints = (IList<SpawnPointInfo>)someObject;
			});
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, someObject =>
			{
				_areaPoints = (IList<SpawnPointInfo>)someObject;
			});
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, someObject =>
			{
				_standPoints = (IList<SpawnPointInfo>)someObject;
			});
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, someObject =>
			{
				_wayPointsGroups = (IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>)someObject;
			});
		}


		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.GetPoints, null);
		}
		#endregion


		#region ISpawnPointProviderPolygon
		public SpawnPointInfo GetPlayerPoint()
		{
			return _playerPoint;
		}


		public SpawnPointInfo GetRandomAreaPoint()
		{
			var point = _areaPoints[Random.Range(0, _areaPoints.Count)];
			return point;
		}


		public SpawnPointInfo GetFreeStandPoint(float minDistance)
		{
			// Only characters whose model reports IsLive count as obstacles.
			var aliveCharacters = _charactersStorage.GetCharacters().Where(c => c.Model.IsLive);
			SpawnPointInfo point;

			// With no living characters there is nothing to keep away from, so any stand point is
			// taken uniformly at random.
			if (aliveCharacters.Count() == 0)
			{
				point = _standPoints[Random.Range(0, _standPoints.Count)];
			}
			else
			{
				// A stand point qualifies when its nearest living character is at least
				// minDistance away; for example, minDistance 5 with characters 3 and 8 units off
				// gives a minimum of 3, so that point is excluded.
				var param = _standPoints.Where(s => aliveCharacters.Min(c => Vector3.Distance(c.Model.Position, s.Position)) >= minDistance)
				                        .ToArray();
				
				// A random qualifying point wins; otherwise the result is the stand point farthest
				// from its nearest living character.
				point = param.Length > 0
					? param.OrderBy(s => Random.value).FirstOrDefault()
					: _standPoints.OrderByDescending(s => aliveCharacters.Min(p => Vector3.Distance(p.Model.Position, s.Position)))
					              .FirstOrDefault();
			}
			
			return point;
		}


		public IList<SpawnPointInfo> GetAllDropItemsPoints()
		{
			return _dropItemsPoints;
		}


		public IList<SpawnPointInfo> GetAllAreaPoints()
		{
			return _areaPoints;
		}


		public IList<SpawnPointInfo> GetAllStandPoints()
		{
			return _standPoints;
		}


		public IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups()
		{
			return _wayPointsGroups;
		}
		#endregion
	}
}
