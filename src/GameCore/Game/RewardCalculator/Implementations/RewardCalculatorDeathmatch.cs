/*
 * Computes a deathmatch gold reward as a configured amount per kill plus a fixed battle reward,
 * both read from config when Initialize is called.
 */
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;

namespace GameCore.Game.RewardCalculator.Implementations
{
	public class RewardCalculatorDeathmatch : IRewardCalculator
	{
		private readonly IConfigsProvider _configsProvider;

		private ICharacter _player;
		private int _killRate;
		private int _battleReward;

		public RewardCalculatorDeathmatch(IConfigsProvider configsProvider)
		{
			_configsProvider = configsProvider;
		}

		public void Initialize(ICharacter player)
		{
			_player = player;
			_killRate = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchKillRate);
			_battleReward = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchDefaultBattleReward);
		}

		/// <summary>
		/// Initialize must run first so that _player and both rates are set. Example: a rate of 10,
		/// 4 kills and a base of 50 give 90.
		/// </summary>
		public int CalculateReward()
		{
			int gold = _killRate * _player.StatisticContainer.Kills + _battleReward;

			return gold;
		}
	}
}
