/*
 * Shows game events as rows in an on-screen feed built from pooled views. LoadGameEventIcons fills
 * an icon cache with one entry per EGameEvent value, and BinderInitialize supplies the binder;
 * DrawEvent needs both. DrawEvent attaches the cached icon to the event, spawns a row and hands
 * the row object to the view through the binder's ShowInfoRow event. _spawnedQueue tracks live
 * rows, which leave it through their despawn callback when they expire on their own timer, are
 * evicted by DrawEvent or are cleared by ClearAll.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Enums;
using GameCore.Game.GameEventsInfo.Data;
using GameCore.Game.GameEventsInfo.Enums;
using GameCore.Game.GameEventsInfo.Interfaces;
using GameCore.Game.GameEventsInfo.Views;
using GameCore.Game.Pool.Interfaces;
using General.ResourceProviders.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameEventsInfo.Controllers
{
	public class GameEventsInfoController : IGameEventsInfoController
	{
		/// <summary>
		/// Once four rows are tracked, DrawEvent despawns the earliest-added active row before
		/// adding the new one.
		/// </summary>
		private const int MaxEventsInQueue = 4;
		private const string GameEventIconsPathFormat = "GameEventsInfoIcons/{0}";
		
		private const string GameEventsRowPrefabName = "GameEventsInfoRow";

		private IBinder<EGameEventsInfoLogicUnit> _binder;

		private readonly IPoolWrapper _poolWrapper;
		private readonly IResourceProvider _resourceProvider;

		private readonly IDictionary<EGameEvent, Sprite> _gameEventIcons;
		
		private readonly IList<GameEventsInfoRowView> _spawnedQueue;

		public GameEventsInfoController(IPoolWrapper poolWrapper, IResourceProvider resourceProvider)
		{
			_poolWrapper = poolWrapper;
			_resourceProvider = resourceProvider;

			_gameEventIcons = new Dictionary<EGameEvent, Sprite>();

			_spawnedQueue = new List<GameEventsInfoRowView>();
		}

		public void BinderInitialize(IBinder<EGameEventsInfoLogicUnit> binder)
		{
			_binder = binder;
		}

		public void LoadGameEventIcons()
		{
			foreach (EGameEvent gameEvent in System.Enum.GetValues(typeof(EGameEvent)))
			{
				// string.Format writes the enum's name, so KillPlayer loads the asset at
				// GameEventsInfoIcons/KillPlayer.
				Sprite sprite = _resourceProvider.LoadAsset<Sprite>(string.Format(GameEventIconsPathFormat, gameEvent));
				_gameEventIcons[gameEvent] = sprite;
			}
		}

		public void DrawEvent(GameEventInfo gameEventInfo)
		{
			if (_spawnedQueue.Count >= MaxEventsInQueue)
			{
				// Only an active row is evicted; if none is active, nothing is removed and the
				// list can grow past four entries.
				GameEventsInfoRowView rowView = _spawnedQueue.FirstOrDefault(v => v.gameObject.activeSelf);
				
				if (rowView != null)
				{
					rowView.DespawnRowView();
					_spawnedQueue.Remove(rowView);
				}
			}
			
			// The indexer throws KeyNotFoundException if LoadGameEventIcons has not run for this
			// event type.
			gameEventInfo.SetIcon(_gameEventIcons[gameEventInfo.EventType]);
			
			GameObject rowObject = _poolWrapper.Spawn(GameEventsRowPrefabName, Vector3.zero, null);
			GameEventsInfoRowView row = rowObject.GetComponent<GameEventsInfoRowView>();
			row.SetDependences(_poolWrapper);
			row.SetData(gameEventInfo);
			row.SetDespawnCallback(RemoveRowView);
			_spawnedQueue.Add(row);
			
			_binder.InvokeEvent(EGameEventsInfoLogicUnit.ShowInfoRow, rowObject);
		}

		private void RemoveRowView(GameEventsInfoRowView rowView)
		{
			if (_spawnedQueue.Contains(rowView))
			{
				_spawnedQueue.Remove(rowView);
			}
		}

		public void ClearAll()
		{
			// This loop walks a copy because each DespawnRowView calls RemoveRowView, which
			// removes from _spawnedQueue and would break enumeration of the list itself.
			foreach (GameEventsInfoRowView rowView in _spawnedQueue.ToList())
			{
				rowView.DespawnRowView();
			}
			
			_spawnedQueue.Clear();
		}
	}
}
