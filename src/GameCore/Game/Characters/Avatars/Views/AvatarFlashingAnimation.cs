/*
 * Makes an avatar blink by toggling its visibility every 0.1 s while a flashing timer runs, then
 * restores the avatar's own visibility setting.
 */
namespace GameCore.Game.Characters.Avatars.Views
{
    public class AvatarFlashingAnimation
    {
        private const float FlashTime = 0.1f;

        private readonly IAvatarControllerView _avatarView;

        private float _flashingTimer;
        private float _flashingCounterTime;
        private bool _flashingCurrentState;

        public AvatarFlashingAnimation(IAvatarControllerView avatar)
        {
            _avatarView = avatar;
        }

        public void Update(float deltaTime)
        {
            if (_flashingTimer <= 0f)
            {
                return;
            }

            // Leftover time carries over, so long frames keep the rhythm. The first toggle after
            // Play hides the avatar, because Play starts the state at true.
            if ((_flashingCounterTime += deltaTime) > FlashTime)
            {
                _flashingCounterTime -= FlashTime;
                _flashingCurrentState = !_flashingCurrentState;
                _avatarView.SetVisibleGameObjectState(_flashingCurrentState);
            }

            // Once the timer drops below zero, the avatar's AvatarVisible value is reapplied, and
            // later updates return early.
            if ((_flashingTimer -= deltaTime) < 0f)
            {
                _avatarView.SetVisibleGameObjectState(_avatarView.AvatarVisible);
            }
        }

        internal void Play(float flashingTimer)
        {
            _flashingTimer = flashingTimer;
            _flashingCounterTime = 0f;
            _flashingCurrentState = true;
        }

        internal void Stop()
        {
            _flashingTimer = 0f;
            _flashingCounterTime = 0f;
        }
    }
}
