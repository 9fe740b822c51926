/*
 * Displays one GameEventInfo in a pooled feed row and removes the row after a fixed time.
 * SetDependences and SetDespawnCallback must be called before the row can despawn. SetData fills
 * the texts and icon and starts the countdown, and Update despawns the row once the countdown runs
 * out.
 */
using System;
using GameCore.Enums;
using GameCore.Game.GameEventsInfo.Data;
using GameCore.Game.Pool.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.GameEventsInfo.Views
{
	public class GameEventsInfoRowView : MonoBehaviour
	{
		private const float ShowTimeDuration = 3.5f;
		
		[SerializeField] private Text _playerSenderText;
		[SerializeField] private Text _playerTargetText;
		[SerializeField] private Image _iconImage;

		private Action<GameEventsInfoRowView> _onDespawnCallback;

		private IPoolWrapper _poolsWrapper;
		private float? _timer;

		public void SetDespawnCallback(Action<GameEventsInfoRowView> callback)
		{
			_onDespawnCallback = callback;
		}
		
		public void SetDependences(IPoolWrapper poolsWrapper)
		{
			_poolsWrapper = poolsWrapper;
		}
		
		public void SetData(GameEventInfo gameEventInfo)
		{
			switch (gameEventInfo.EventType)
			{
				// For kills and player leaves, only the target label is shown, and it carries the
				// sender's name.
				case EGameEvent.KillPlayer:
				{
					_playerTargetText.text = gameEventInfo.PlayerSender;
					_playerSenderText.gameObject.SetActive(false);
					_playerTargetText.gameObject.SetActive(true);
					break;
				}

				case EGameEvent.PlayerLeave:
				{
					_playerTargetText.text = gameEventInfo.PlayerSender;
					_playerSenderText.gameObject.SetActive(false);
					_playerTargetText.gameObject.SetActive(true);						
					break;
				}
				
				default:
				{
					_playerSenderText.text = gameEventInfo.PlayerSender;
					_playerTargetText.text = gameEventInfo.PlayerTarget;
					_playerSenderText.gameObject.SetActive(true);
					_playerTargetText.gameObject.SetActive(true);
					break;
				}
			}
			
			_iconImage.sprite = gameEventInfo.Icon;

			// Resetting the timer here makes a reused pooled row count down a fresh 3.5 seconds.
			_timer = ShowTimeDuration;
		}

		public void DespawnRowView()
		{
			// The timer is cleared first so Update cannot despawn the row again. The callback is
			// dropped after one call, so it fires once per SetDespawnCallback.
			_timer = null;
			_poolsWrapper.Despawn(gameObject);
			_onDespawnCallback?.Invoke(this);
			_onDespawnCallback = null;
		}
		
		private void Update()
		{
			if (_timer != null)
			{
				_timer -= Time.deltaTime;

				if (_timer is <= 0)
				{
					DespawnRowView();
				}
			}
		}
	}
}
