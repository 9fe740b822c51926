/*
 * Ranks the local human player by kills (most first), then by fewest deaths, then by most assists,
 * and folds each new rank into a running average.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.RankCalculator.Interfaces;

namespace GameCore.Game.RankCalculator.Implementations
{
	public class RankCalculatorDeathmatch : IRankCalculator
	{
		private readonly ICharactersStorage _charactersStorage;

		public RankCalculatorDeathmatch(ICharactersStorage charactersStorage)
		{
			_charactersStorage = charactersStorage;
		}

		public int CalculateRank()
		{
			var players = _charactersStorage.GetCharacters().OrderByDescending(c => c.StatisticContainer.Kills).ThenBy(c => c.StatisticContainer.Deaths).ThenByDescending(c => c.StatisticContainer.Assists).ToList();

			// The rank is the 1-based position, so it is 0 if no character is both local and not a
			// bot.
			return players.FindIndex(x => x.IsLocal && !x.IsBot) + 1;
		}

		public float CalculateAverageRank(float averageRank, int currentRank, int gamesCount)
		{
			if (gamesCount == 0)
			{
				throw new Exception("Error. GamesCount value is zero.");
			}

			float calculatedRank;

			// A zero average counts as no history, so the current rank is taken as is.
			if (averageRank != 0)
			{
				// This is an incremental mean: an average of 3, a rank of 1 and 4 games give 3 +
				// (1 - 3) / 4 = 2.5.
				calculatedRank = averageRank + (currentRank - averageRank) / gamesCount;
			}
			else
			{
				calculatedRank = currentRank;
			}

			if (calculatedRank < 0)
			{
				throw new Exception("Error. Rank cannot be less than zero.");
			}

			return calculatedRank;
		}
	}
}
