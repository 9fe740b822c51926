/*
 * Declares an int reward for the character given to Initialize.
 */
using GameCore.Game.Characters.Interfaces;

namespace GameCore.Game.RewardCalculator.Interfaces
{
    public interface IRewardCalculator
    {
        void Initialize(ICharacter player);
        int CalculateReward();
    }
}
