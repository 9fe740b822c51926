/*
 * Returns an int danger value from the maximum character count, the average player rank and the
 * games count.
 */
namespace GameCore.Game.DangerCalculator.Interfaces
{
    public interface IDangerCalculator
    {
        int CalculateDanger(int maxCharactersCount, float playerAverageRank, int gamesCount);
    }
}
