/*
 * Serves landing area spawn points, loaded through a binder, and picks free points by keeping away
 * from the characters in storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.SpawnPoints.Enums;
using GameCore.Game.SpawnPoints.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.SpawnPoints.Controllers
{
	public class SpawnPointProviderLandingAreaController : ISpawnPointProviderLandingArea, ILogic<ESpawnPointProviderLandingAreaLogicUnit>
	{
		private IBinder<ESpawnPointProviderLandingAreaLogicUnit> _binder;
		
		private readonly ICharactersStorage _charactersStorage;
		
		private Transform[] _spawnPoints;
		private SpawnPointInfo[] _spawnPointsInfo;
		
		public SpawnPointProviderLandingAreaController(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}
		
		/// <summary>
		/// Must run before Initialize so that the GetSpawnPoints listener is in place to fill
		/// _spawnPoints.
		/// </summary>
		public void BinderInitialize(IBinder<ESpawnPointProviderLandingAreaLogicUnit> binder)
		{
			_binder = binder;
			
			_binder.AddListenerObject(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints, o =>
			{
				_spawnPoints = (Transform[])o;
			});
		}
		
		public void Initialize()
		{
			_binder.InvokeEvent(ESpawnPointProviderLandingAreaLogicUnit.GetSpawnPoints);
			
			_spawnPointsInfo = _spawnPoints.Select(p => new SpawnPointInfo(p.position, p.rotation, p.name)).ToArray();
		}

		public SpawnPointInfo GetRandomSpawnPoint()
		{
			SpawnPointInfo spawnPointInfo = _spawnPointsInfo[UnityEngine.Random.Range(0, _spawnPointsInfo.Length)];

			return spawnPointInfo;
		}

		public SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance)
		{
			// Every stored character is measured, whatever its alive state.
			IEnumerable<ICharacter> players = _charactersStorage.GetCharacters();
			
			// A point passes when its nearest character is at least minDistance away;
			// DefaultIfEmpty(float.MaxValue) lets every point pass when there are no characters.
			SpawnPointInfo[] pointsForSpawn = _spawnPointsInfo
				.Where(s => players.Select(p => Vector3.Distance(p.Model.Position, s.Position)).DefaultIfEmpty(float.MaxValue).Min() >= minDistance)
				.ToArray();

			// Picks a random passing point; otherwise takes the point farthest from its nearest
			// character. Example: with a minDistance of 10, points whose nearest characters are 2
			// and 4 away both fail, so the one at 4 is chosen.
			SpawnPointInfo pointForSpawn = pointsForSpawn.Length > 0 ? pointsForSpawn.OrderBy(s => UnityEngine.Random.value).FirstOrDefault() : _spawnPointsInfo.OrderByDescending(s => players.Min(p => Vector3.Distance(p.Model.Position, s.Position))).FirstOrDefault();
			
			return pointForSpawn;
		}

		public IEnumerable<SpawnPointInfo> GetAllSpawnPoints() => _spawnPointsInfo;
	}
}
