/*
 * Holds one game event's type, its sending player and an optional target player, plus an icon that
 * the controller sets from its cache before a row displays it.
 */
using GameCore.Enums;
using UnityEngine;

namespace GameCore.Game.GameEventsInfo.Data
{
	public class GameEventInfo
	{
		public GameEventInfo(EGameEvent gameEvent, string playerSender, string playerTarget = null)
		{
			EventType = gameEvent;
			PlayerSender = playerSender;
			PlayerTarget = playerTarget;
		}
		
		public EGameEvent EventType { get; }

		public string PlayerSender { get; }

		public string PlayerTarget { get; }

		public Sprite Icon { get; private set; }

		public void SetIcon(Sprite sprite)
		{
			Icon = sprite;
		}
	}
}
