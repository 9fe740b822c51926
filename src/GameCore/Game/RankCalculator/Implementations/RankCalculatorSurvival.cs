/*
 * Ranks the player by how many characters are still alive, and keeps a running average of ranks
 * with the same formula as the deathmatch calculator.
 */
using System;
using GameCore.Game.RankCalculator.Interfaces;
using GameCore.Game.AliveCounterBehavior.Interfaces;

namespace GameCore.Game.RankCalculator.Implementations
{
	public class RankCalculatorSurvival : IRankCalculator
	{
		private readonly IAliveCounterBehavior _aliveCounterBehavior;

		public RankCalculatorSurvival(IAliveCounterBehavior aliveCounterBehavior)
		{
			_aliveCounterBehavior = aliveCounterBehavior;
		}

		public int CalculateRank()
		{
			// With 5 alive the rank is 5; a count of zero is raised to 1, so the rank is never 0.
			return _aliveCounterBehavior.CurrentAlive == 0 ? 1 : _aliveCounterBehavior.CurrentAlive;
		}

		public float CalculateAverageRank(float averageRank, int currentRank, int gamesCount)
		{
			if (gamesCount == 0)
			{
				throw new Exception("Error. GamesCount value is zero.");
			}

			float calculatedRank;

			if (averageRank != 0)
			{
				// An average of 2, a rank of 4 and 2 games give 2 + (4 - 2) / 2 = 3.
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
