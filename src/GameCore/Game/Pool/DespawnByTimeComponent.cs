/*
 * Returns a pooled object to the pool after a set number of seconds, or on demand, always
 * deferring the actual despawn by one frame.
 */
using System.Collections;
using QuickPool;
using UnityEngine;

namespace GameCore.Game.Pool
{
	public class DespawnByTimeComponent : MonoBehaviour
	{
		private float _startTime;
		private float? _secondsToDespawn;

		public void InitDespawnByTime(float seconds)
		{
			_startTime = Time.time;
			_secondsToDespawn = seconds;
		}

		public void ForceDespawn()
		{
			// Clearing the timer stops Update from calling ForceDespawn again while the deferred
			// despawn is pending.
			_secondsToDespawn = null;

			StartCoroutine(DespawnDelay());
		}

		private IEnumerator DespawnDelay()
		{
			yield return null;

			PoolsManager.Despawn(gameObject);
		}

		private void Update()
		{
			if (_secondsToDespawn != null && Time.time > _startTime + _secondsToDespawn)
			{
				ForceDespawn();
			}
		}
	}
}
