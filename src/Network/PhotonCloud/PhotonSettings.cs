/*
 * Holds the Photon connection settings as read-only values and builds them from a JSON text asset
 * in Resources. LoadFrom parses the text into a dictionary, converts each field to its type, and
 * passes all seven values to the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Network.Interfaces;
using ExitGames.Client.Photon;
using MiniJson;

namespace Network.PhotonCloud
{
	public class PhotonSettings
	{
		public PhotonSettings(string appId, string version, ExitGames.Client.Photon.DebugLevel debugLevel, PhotonLogLevel photonLogLevel,
			float timeOut, CloudRegionCode defaultRegion, int disconnectTimeout)
		{
			AppId = appId;
			Version = version;
			DebugLevel = debugLevel;
			PhotonLogLevel = photonLogLevel;
			TimeOut = timeOut;
			DefaultRegion = defaultRegion;
			DisconnectTimeout = disconnectTimeout;
		}

		public string AppId { get; }
		public string Version { get; }
		public ExitGames.Client.Photon.DebugLevel DebugLevel { get; }
		public PhotonLogLevel PhotonLogLevel { get; }
		public float TimeOut { get; }
		public CloudRegionCode DefaultRegion { get; }
		public int DisconnectTimeout { get; }

		public static PhotonSettings LoadFrom(string assetPath)
		{
			var jsonText = Resources.Load<TextAsset>(assetPath);
			if(jsonText == null)
				throw new Exception($"Error. PhotonConfig in assetPath: {assetPath} - not found!");
			// If the JSON is not an object, data is null and the lookups below throw. Any missing
			// key throws KeyNotFoundException. Enum names must match a member exactly, including
			// case.
			var data = Json.Deserialize(jsonText.text) as Dictionary<string, object>;
			
			var appId = data["appId"] as string;
			var version = data["version"] as string;
			var debugLevel = (ExitGames.Client.Photon.DebugLevel) Enum.Parse(typeof(ExitGames.Client.Photon.DebugLevel), data["debugLevel"] as string);
			var photonLogLevel = (PhotonLogLevel) Enum.Parse(typeof(PhotonLogLevel), data["photonLogLevel"] as string);
			// Convert accepts whatever numeric type the parser produced: 3.5 becomes 3.5f, and
			// 10000 becomes 10000.
			var timeOut = Convert.ToSingle(data["timeOut"]);
			var defaultRegion =(CloudRegionCode) Enum.Parse(typeof(CloudRegionCode), data["defaultRegion"] as string);
			var disconnectTimeout = Convert.ToInt32(data["disconnectTimeout"]);
			return new PhotonSettings(appId, version, debugLevel, photonLogLevel, timeOut, defaultRegion, disconnectTimeout);
			
		}
	}
}
