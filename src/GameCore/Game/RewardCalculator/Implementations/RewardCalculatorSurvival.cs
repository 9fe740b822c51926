/*
 * Builds a survival gold reward from the player's kills during a round, each kill worth more the
 * later in the round it happens, then splits the total by the number of survivors. Initialize
 * subscribes to kill events and resets the sum, the handler adds to the sum while the round runs,
 * and CalculateReward reads it whenever it is called and adds a fixed battle reward.
 */
using GameCore.Game.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.RewardCalculator.Interfaces;
using General.ConfigsProvider.Enums;
using General.ConfigsProvider.Interfaces;

namespace GameCore.Game.RewardCalculator.Implementations
{
	public class RewardCalculatorSurvival : IRewardCalculator
	{
		private readonly IGameRoundController _gameRoundController;
		private readonly ICharacterEvents _characterEvents;
		private readonly IConfigsProvider _configsProvider;
		private readonly ICharactersStorage _charactersStorage;

		private ICharacter _player;
		private int _killRate;
		private int _battleReward;
		private float _sumKillReward;

		public RewardCalculatorSurvival(IGameRoundController gameRoundController, ICharacterEvents characterEvents,  IConfigsProvider configsProvider, ICharactersStorage charactersStorage)
		{
			_gameRoundController = gameRoundController;
			_characterEvents = characterEvents;
			_configsProvider = configsProvider;
			_charactersStorage = charactersStorage;
		}

		public void Initialize(ICharacter player)
		{
			_player = player;
			_characterEvents.OnKill += OnCharacterKill;
			_killRate = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalKillRate);
			_battleReward = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalDefaultBattleReward);
			
			_sumKillReward = 0;
		}

		private void OnCharacterKill(ICharacter killer, ICharacter killed, System.Collections.Generic.IEnumerable<ICharacter> assists, GameCore.Game.Characters.Avatars.Enums.EHitType hitType, GameCore.Game.Characters.Weapons.Enums.EWeaponType weaponType)
		{
			// Only kills made by the tracked player while the round is in progress count.
			if (killer == _player && _gameRoundController.RoundInProgress)
			{
				CalculateRewardForKill();
			}	
		}

		private void CalculateRewardForKill()
		{
			float timePassed = _gameRoundController.TimePassed;
			
			// A rate of 2 and a kill 30 seconds into the round add 60.
			float reward = _killRate * timePassed;
			
			_sumKillReward += reward;
		}
		
		public int CalculateReward()
		{
			int playersAlive = 0;
			var characters = _charactersStorage.GetCharacters();

			foreach (var character in characters)
			{
				// Every character in storage counts, the player included, as long as its model is
				// live.
				if (character.Model.IsLive)
				{
					playersAlive++;
				}
			}

			if (playersAlive == 0)
			{
				// Keeps the division below defined when nobody is alive.
				playersAlive = 1;
			}

			// A sum of 150 with 4 alive gives 37.5, rounded up to 38, plus the battle reward.
			int gold = UnityEngine.Mathf.CeilToInt(_sumKillReward / playersAlive) + _battleReward;

			return gold;
		}
	}
}
