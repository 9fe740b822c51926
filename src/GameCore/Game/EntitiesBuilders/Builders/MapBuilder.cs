/*
 * Hands the player and the map's north-east and south-west corners to both the radar and the
 * full-screen map, so that each can set up its own mapping of world positions.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Map.FullScreen.Interfaces;
using GameCore.Game.Map.Radar.Interfaces;
using UnityEngine;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class MapBuilder : IMapBuilder
	{
		private readonly IRadar _radar;
		private readonly IFullScreenMap _screenMap;
		
		public MapBuilder(IRadar rader, IFullScreenMap screenMap)
		{
			_radar = rader;
			_screenMap = screenMap;
		}
		
		public void Build(IPlayer player, Vector3 northEast, Vector3 southWest)
		{
			_radar.Initialize(player, northEast, southWest);
			_screenMap.Initialize(player, northEast, southWest);
		}
	}
}
