/*
 * Briefly shows the crosshair-hit HUD element whenever the local character damages another
 * character. Inititalize subscribes to the damage event of every stored character and, through
 * OnAddCharacter, of each character added later. ShowHitCrosshair turns the element on and starts
 * a 0.2 countdown, and CustomUpdate turns it off when that countdown runs out, so CustomUpdate has
 * to be called every frame for the element to hide again.
 */
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.CrosshairHit.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;

namespace GameCore.Game.CrosshairHit.Controllers
{
    public class CrosshairHitController : ICrosshairHitController
    {
        private const float TimeShowHitCrosshair = 0.2f;

        private readonly IHudController _hudController;
        private readonly ICharactersStorage _charactersStorage;

        /// <summary>
        /// Time left before hiding; zero or below means no countdown is running and CustomUpdate
        /// does nothing.
        /// </summary>
        private float _timeLeft;

        public CrosshairHitController(IHudController hudController, ICharactersStorage charactersStorage)
        {
            _hudController = hudController;
            _charactersStorage = charactersStorage;
        }

        public void Inititalize()
        {
            foreach (ICharacter character in _charactersStorage.GetCharacters())
            {
                SubscribeTakeDamage(character);
            }

            // Also covers characters added after initialization, which GetCharacters did not
            // return.
            _charactersStorage.OnAddCharacter += SubscribeTakeDamage;
        }

        public void ShowHitCrosshair()
        {
            // A new hit restarts the full countdown instead of adding to the time that is left.
            _timeLeft = TimeShowHitCrosshair;
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, true);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_timeLeft > 0)
            {
                _timeLeft -= deltaTime;

                // Hides only on the update where the countdown crosses zero, so the HUD is
                // switched off once. Example: with a deltaTime of 0.15 the value goes 0.2, 0.05,
                // -0.1, and the element hides on the second update.
                if (_timeLeft <= 0)
                {
                    _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
                }
            }
        }

        private void SubscribeTakeDamage(ICharacter character)
        {
            character.Model.OnTakeDamage += (hitType, weaponType, damageOwnerId, damage) =>
            {
                ICharacter localCharacter = _charactersStorage.GetLocalCharacter();

                // Shows the hit only when the local character owns the damage and the damaged
                // character is someone else, so self-damage shows nothing.
                if (character != localCharacter && damageOwnerId == localCharacter.Id)
                {
                    ShowHitCrosshair();
                }
            };
        }
    }
}
