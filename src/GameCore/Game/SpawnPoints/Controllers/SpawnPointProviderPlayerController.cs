/*
 * Turns the transforms sent by the player spawn view into SpawnPointInfo snapshots and picks spawn
 * points from them, either at random or away from stored characters. BinderInitialize must run
 * first so that the reply listener exists before Initialize sends its request.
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
	public class SpawnPointProviderPlayerController : ISpawnPointProviderPlayer, ILogic<ESpawnPointProviderPlayerLogicUnit>
	{
		private IBinder<ESpawnPointProviderPlayerLogicUnit> _binder;

		private readonly ICharactersStorage _charactersStorage;

		private Transform[] _spawnPoints;
		private SpawnPointInfo[] _spawnPointsInfo;


		public SpawnPointProviderPlayerController(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}


		#region Initializations
		public void BinderInitialize(IBinder<ESpawnPointProviderPlayerLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, o => { _spawnPoints = (Transform[])o; });
		}


		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderPlayerLogicUnit.GetSpawnPoints, null);
			// Relies on the view's reply having set _spawnPoints during the call above.
			_spawnPointsInfo = _spawnPoints.Select(p => new SpawnPointInfo(p.position, p.rotation, p.name)).ToArray();
		}
		#endregion


		#region ISpawnPointProviderPlayer
		public SpawnPointInfo GetRandomSpawnPoint()
		{
			// Random.Range with int arguments excludes the upper bound, so the index always falls
			// inside the array.
			var point = _spawnPointsInfo[Random.Range(0, _spawnPointsInfo.Length)];
			return point;
		}


		public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
		{
			var players = _charactersStorage.GetCharacters();
			// Keeps points whose nearest character is at least minDistance away; with no
			// characters, DefaultIfEmpty gives float.MaxValue, so every point qualifies.
			var param = _spawnPointsInfo.Where(s => players.Select(p => Vector3.Distance(p.Model.Position, s.Position)).DefaultIfEmpty(float.MaxValue).Min() >= minDistance)
			                         .ToArray();
			
			// If nothing qualifies, falls back to the point whose nearest character is farthest
			// away.
			var point = param.Length > 0
				? param.OrderBy(s => Random.value).FirstOrDefault()
				: _spawnPointsInfo.OrderByDescending(s => players.Min(p => Vector3.Distance(p.Model.Position, s.Position)))
				              .FirstOrDefault();
			return point;
		}


		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints()
		{
			return _spawnPointsInfo;
		}
		#endregion
	}
}
