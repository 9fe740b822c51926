/*
 * Move state that sends the bot toward a drop item. A new search runs when there is no current
 * item, or once the current item fails the death area radius check. The search picks the nearest
 * item that passes that check, or the nearest item overall when none passes, and writes its
 * position to the AI model target. A destroy event on the chosen item clears the choice, so the
 * next update searches again.
 */
using System.Linq;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.DropItems.Interfaces;
using General.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.AI.States.Logics.Move
{
    internal class BotAiFindWeaponState : IBotAiState
    {
        private readonly IBot _bot;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly IDeathAreaController _deathAreaController;

        private GameCore.Game.DropItems.Items.Interfaces.IDropItem _targetDropitem;

        public BotAiFindWeaponState(IBot bot, IDropItemMediator dropItemMediator, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _dropItemMediator = dropItemMediator;
            _deathAreaController = deathAreaController;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_targetDropitem == null)
            {
                FindTargetDropItem();
            }
            else
            {
                if (!_deathAreaController.CheckPointInRadius(_targetDropitem.Position))
                {
                    FindTargetDropItem();
                }
            }
        }

        private void FindTargetDropItem()
        {
            // Unsubscribing before replacing keeps exactly one handler attached, even when the
            // fallback picks the same item every frame.
            if (_targetDropitem != null)
            {
                _targetDropitem.OnItemDestroy -= OnTargetItemDestroy;
            }

            _targetDropitem = _dropItemMediator.GetDropItems()
                .Where(i => _deathAreaController.CheckPointInRadius(i.Position))
                .OrderBy(i => Vector3.Distance(i.Position, _bot.Position))
                .FirstOrDefault();

            if (_targetDropitem == null)
            {
                _targetDropitem = _dropItemMediator.GetDropItems()
                    .OrderBy(i => Vector3.Distance(i.Position, _bot.Position))
                    .FirstOrDefault();
            }
            
            
            // With no items at all, the AI model target position is left as it was.
            if (_targetDropitem != null)
            {
                _bot.AiModel.SetTargetPosition(_targetDropitem.Position);
                _targetDropitem.OnItemDestroy += OnTargetItemDestroy;
            }
        }

        private void OnTargetItemDestroy()
        {
            _targetDropitem = null;
        }
    }
}
