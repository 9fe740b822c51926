/*
 * Player settings and stats kept as one JSON string under the PlayerPrefs key "SharedData". Save
 * serializes the public properties with LitJson, raises OnChange and then stores the string.
 * GetDefault builds the values used when nothing has been saved yet.
 */
using System;
using GameCore.Game.Enums;
using LitJson;
using UnityEngine;

namespace GameCore.Shared
{
	public class SharedData
	{
		// Data

		public string PlayerNickname { get; set; }
		
		public int PlayerDangerFixed { get; set; }
		
		public int PlayerDangerAbsolute { get; set; }
		
		public CloudRegionCode PreferredRegion { get; set; }
		
		public float SoundVolume { get; set; }
		
		public float MusicVolume { get; set; }
		
		public string SkinName { get; set; }
		
		public string SystemLanguage { get; set; }

		public int GamesCount { get; set; }

		public float AverageRank { get; set; }

		public EGameUiLayoutMode GameUiLayoutMode { get; set; }


		// Public API
		
		public void Save()
		{
			var resultJson = JsonMapper.ToJson(this);
			// OnChange fires before the PlayerPrefs write, so a handler that reads PlayerPrefs
			// still sees the previous save.
			OnChange?.Invoke();
			PlayerPrefs.SetString("SharedData", resultJson);
		}

		public static SharedData GetDefault()
		{
			// Unity's integer Random.Range excludes its upper bound, so the nickname runs from
			// Player1000 to Player9998; SkinName and SystemLanguage stay null.
			return new SharedData
			{
				PlayerNickname = $"Player{UnityEngine.Random.Range(1000, 9999)}",
				SoundVolume = 0.5f,
				MusicVolume = 0.5f,
				PreferredRegion = CloudRegionCode.none,
				PlayerDangerFixed = 0,
				PlayerDangerAbsolute = 0,
				GamesCount = 0,
				AverageRank = 0.0f,
				GameUiLayoutMode = EGameUiLayoutMode.UiLayoutDefault
			};
		}
		
		public event Action OnChange;
	}
}
