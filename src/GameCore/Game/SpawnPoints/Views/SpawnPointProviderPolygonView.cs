/*
 * Reads the polygon scene's spawn layout from inspector-assigned objects and sends it to the logic
 * side when GetPoints arrives. A single object gives the player point, three parent objects give
 * drop item, area and stand points from their active descendants, and serialized groups of start
 * and finish objects give the bot way pairs. Everything is converted to SpawnPointInfo snapshots,
 * so later changes to the scene objects are not seen by the receiver.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.SpawnPoints.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Views
{
	/// <summary>
	/// Serializable so the pair can be edited in the inspector; both objects are required, because
	/// GetPoints reads their transforms directly.
	/// </summary>
	[System.Serializable]
	public class SpawnPointsForWayPair
	{
		public GameObject StartPoint;
		public GameObject FinishPoint;
	}


	/// <summary>
	/// One group of pairs; each group becomes its own inner list in _wayGroupsPoints.
	/// </summary>
	[System.Serializable]
	public class BotsGroupWayPoints
	{
		public SpawnPointsForWayPair[] SpawnPointsPairs;
	}
	
	
	public class SpawnPointProviderPolygonView : MonoBehaviour, IView<ESpawnPointProviderPolygonLogicUnit>
	{
		[SerializeField] private GameObject _spawnPointForPlayer;
		[SerializeField] private GameObject _spawnPointsDropItemsParent;
		[SerializeField] private GameObject _spawnPointsAreaParent;
		[SerializeField] private GameObject _spawnPointsStandParent;
		[SerializeField] private BotsGroupWayPoints[] _spawnPointsGroupsForWay;

		private SpawnPointInfo _playerPoint;
		
		private IList<SpawnPointInfo> _dropItemsPoints;
		private IList<SpawnPointInfo> _areaPoints;
		private IList<SpawnPointInfo> _standPoints;
		
		private IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> _wayGroupsPoints; // пары точек между которыми будут идти боты
		
		private IBinder<ESpawnPointProviderPolygonLogicUnit> _binder;


		#region Initializations
		/// <summary>
		/// The lists are created here, before any request, because GetPoints only appends to them.
		/// </summary>
		private void Awake()
		{
			_dropItemsPoints = new List<SpawnPointInfo>();
			_areaPoints =  new List<SpawnPointInfo>();
			_standPoints = new List<SpawnPointInfo>();
			_wayGroupsPoints = new List<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>>();
		}


		public void BinderInitialize(IBinder<ESpawnPointProviderPolygonLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPolygonLogicUnit.GetPoints, GetPoints);
		}


		private void GetPoints(object someObject)
		{
			// The player point comes from the object itself, not from its children.
			_playerPoint = new SpawnPointInfo(_spawnPointForPlayer.transform.position, _spawnPointForPlayer.transform.rotation, _spawnPointForPlayer.name);
			
			var dropItemsPoints = _spawnPointsDropItemsParent.GetComponentsInChildren<Transform>(false)
			                                        .Where(t => t != _spawnPointsDropItemsParent.transform);
			// Entries are added to the existing lists, so each further GetPoints request appends
			// another copy of every point.
			foreach (var point in dropItemsPoints)
				_dropItemsPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));
			
			var areaPoints = _spawnPointsAreaParent.GetComponentsInChildren<Transform>(false)
			                                        .Where(t => t != _spawnPointsAreaParent.transform);
			foreach (var point in areaPoints) 
				_areaPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));
			
			var standPoints = _spawnPointsStandParent.GetComponentsInChildren<Transform>(false)
			                                       .Where(t => t != _spawnPointsStandParent.transform);
			foreach (var point in standPoints) 
				_standPoints.Add(new SpawnPointInfo(point.position, point.rotation, point.name));

			
			// Group order and pair order follow the inspector arrays; the start point becomes the
			// Key and the finish point the Value.
			foreach (var group in _spawnPointsGroupsForWay)
			{
				var groupPoints = new List<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>();
				foreach (var pair in group.SpawnPointsPairs)
				{
					SpawnPointInfo startPoint = new SpawnPointInfo(pair.StartPoint.transform.position, pair.StartPoint.transform.rotation, pair.StartPoint.name);
					SpawnPointInfo finishPoint = new SpawnPointInfo(pair.FinishPoint.transform.position, pair.FinishPoint.transform.rotation, pair.FinishPoint.name);
					groupPoints.Add(new KeyValuePair<SpawnPointInfo, SpawnPointInfo>(startPoint,finishPoint));
				}
				_wayGroupsPoints.Add(groupPoints);
			}
			
			// All five payloads are sent only after every collection is complete, one event per
			// category.
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendPlayerPointFromView, _playerPoint);
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendDropItemsPointsFromView, _dropItemsPoints);
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendAreaPointsFromView, _areaPoints);
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendStandPointsFromView, _standPoints);
			_binder.InvokeEvent(ESpawnPointProviderPolygonLogicUnit.SendWayGroupsPointsFromView, _wayGroupsPoints);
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
