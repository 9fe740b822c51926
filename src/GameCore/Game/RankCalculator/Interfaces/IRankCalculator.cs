/*
 * Declares a rank result and an average rank from the prior average, current rank and games count.
 */
namespace GameCore.Game.RankCalculator.Interfaces
{
    public interface IRankCalculator
    {
        int CalculateRank();
        float CalculateAverageRank(float averageRank, int currentRank, int gamesCount);
    }
}
