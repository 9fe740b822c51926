/*
 * Turns a player's number of games and average rank into an integer danger score that grows with
 * more games and a lower average rank, and approaches 5000 without reaching it.
 */
using GameCore.Game.DangerCalculator.Interfaces;
using UnityEngine;

namespace GameCore.Game.DangerCalculator.Implementations {
    public class DangerCalculatorSurvival : IDangerCalculator {
        private const float DangerMaxValue = 5000;
        private const float SmoothingValue = 0.0025f;

        public DangerCalculatorSurvival() {
        }

        public int CalculateDanger(int maxCharactersCount, float playerAverageRank, int gamesCount) {
            if (playerAverageRank > maxCharactersCount) {
                Debug.LogError("Error. PlayerAverageRank is more than maxCharactersCount.");
            }

            // Atan maps the scaled experience into 0 to π/2, and 2/π rescales that to 0 to 1. For
            // example, 400 games at rank 1 of 11 gives an argument of about 0.909 and a danger of
            // about 2340. If the rank exceeds the character count, the error is only logged and
            // the score comes out negative.
            float dangerLevel = DangerMaxValue * Mathf.Atan(SmoothingValue * gamesCount * (1 - playerAverageRank / maxCharactersCount)) * 2 / Mathf.PI;
            return Mathf.FloorToInt(dangerLevel);
        }
    }
}
