/*
 * A bot AI state, advanced through CustomUpdate with the elapsed time.
 */
namespace GameCore.Game.Characters.Bots.AI.Interfaces
{
    public interface IBotAiState
    {
        void CustomUpdate(float deltaTime);
    }
}
