/*
 * Move state that keeps the bot stopped for a random 1 to 1.5 s and then switches the AI model's
 * move state to Moving.
 */
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Characters.Bots.AI.States.Logics.Move
{
    public class BotAiStopState : IBotAiState
    {
        private const float MinStopDuration = 1;
        private const float MaxStopDuration = 1.5f;

        private readonly IBot _bot;

        private float? _timer;
        
        public BotAiStopState(IBot bot)
        {
            _bot = bot;
        }

        public void CustomUpdate(float deltaTime)
        {
            // The duration is rolled lazily on the first update rather than in the constructor,
            // and it is never reset afterwards.
            if (_timer == null)
            {
                _timer = UnityEngine.Random.Range(MinStopDuration, MaxStopDuration);
            }

            _timer -= deltaTime;

            if (_timer is <= 0)
            {
                _bot.AiModel.SetCurrentAiMoveState(EBotAiState.Moving);
            }
        }
    }
}
