/*
 * Reads back the JSON written by SharedData.Save from PlayerPrefs, falling back to
 * SharedData.GetDefault when nothing is stored.
 */
using GameCore.Shared;
using GameCore.Shared.Interfaces;
using LitJson;
using UnityEngine;

public class SharedDataLoader : ISharedDataLoader
{
	// Public API
	
	public SharedData Load()
	{
		// A missing key and a stored empty string both lead to the defaults.
		var json = PlayerPrefs.GetString("SharedData", string.Empty);
        
		return string.IsNullOrEmpty(json)
			? SharedData.GetDefault()
			: JsonMapper.ToObject<SharedData>(json);
	}
	
	// End
}
