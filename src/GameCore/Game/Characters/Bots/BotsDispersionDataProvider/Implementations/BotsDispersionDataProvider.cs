/*
 * Loads a JSON table of games-count thresholds and dispersion percents through the resource
 * provider. It then maps a player's games count to a dispersion value. LoadData must be called
 * before GetDispersion, or GetDispersion throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Data;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Implementations {
	public class BotsDispersionDataProvider : IBotsDispersionDataProvider {

		private const float BaseDipersion = 0.4f;
		private readonly IResourceProvider _resourceProvider;
		private IDictionary<int, int> _dispersions;

		public BotsDispersionDataProvider(IResourceProvider resourceProvider) {
			_resourceProvider = resourceProvider;
		}

		/// <summary>
		/// Rows are keyed by their GamesCount, so two rows with the same count make ToDictionary
		/// throw and leave the earlier table in place.
		/// </summary>
		public void LoadData(string assetPath) {
			var textasset = _resourceProvider.LoadAsset<TextAsset>(assetPath);
			if (textasset == null) {
				throw new Exception(string.Format("Error. Json: {0} - not found in resources.", assetPath));
			}

			// конвертирую json в Dictionary
			// прдсртавлю значение ввиде Dictionary и сортирую по ключу
			_dispersions =
				JsonMapper.ToObject<Dictionary<string, BotDispersionData>>(textasset.text)
					.ToDictionary(k => k.Value.GamesCount, v => v.Value.DispersionPercent)
					.OrderBy(k => k.Key)
					.ToDictionary(k => k.Key, v => v.Value);
		}

		/// <summary>
		/// The method walks the thresholds in ascending order, and the first one at or above
		/// gamesCount returns 40 divided by its percent. With table {10:20, 50:40}, a count of 30
		/// matches 50 and gives 1. A count above every threshold gives 0.4. A percent of 0 gives
		/// float infinity.
		/// </summary>
		public float GetDispersion(int gamesCount) {
			if (_dispersions == null) {
				throw new Exception("Error. Data not loaded.");
			}
			foreach (var kvp in _dispersions) {
				if (gamesCount <= kvp.Key) {
					var dispersion = 40f / kvp.Value;
					return dispersion;
				}
			}
			return BaseDipersion;
		}

	}
}
