/*
 * Drives a survival bot through a landing and weapon-pickup phase before it fights. It runs the
 * same pair of movement and aiming state machines as the deathmatch logic, plus a FindWeapon
 * movement state. An airdrop event idles both machines until the bot touches ground, then movement
 * switches to FindWeapon; taking the first weapon equips it, swaps the movement behaviour for one
 * that uses player spawn points and the death area, and starts moving and searching for targets.
 * Drop items in the bot's pickup area are taken automatically while it is local, and several bot
 * events are subscribed only once the bot reports it has been built.
 */
using System;
using System.Linq;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.Bots.AI.States.Logics.Aim;
using GameCore.Game.Characters.Bots.AI.States.Logics.Move;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.DeathArea.Interfaces;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using General.Interfaces;
using General.SimpleFsm;
using General.SimpleFsm.Interfaces;
using UnityEngine;
using Unity.API.Interfaces;

namespace GameCore.Game.Characters.Bots.AI.Controllers
{
    public class BotSurvivalAiLogic : IBotAiLogic
    {
        /// <summary>
        /// Percentage chance, on a 0 to 100 scale, that the movement machine starts in Nothing
        /// instead of Moving.
        /// </summary>
        private const float InitMoveNothingStateChance = 30f;

        private readonly IBot _bot;
        private readonly IBotAiModel _aiModel;
        private readonly ICharactersStorage _characterStorage;
        private readonly ISpawnPointProviderPlayer _pointproviderPlayer;
        private readonly ISpawnPointProviderLandingArea _pointProviderLandingArea;
        private readonly IDeathAreaController _deathAreaController;

        private readonly ISimpleFsm<EBotAiState> _moveFsm;
        private readonly ISimpleFsm<EBotAiState> _aimFsm;

        private readonly IBotAiState _findsTargetState;
        private readonly IBotAiState _attacksTargetState;
        private readonly IBotAiState _stopState;
        private readonly IBotAiState _findWeaponState;

        /// <summary>
        /// Not readonly because OnTakeWeapon replaces it; the Moving state reaches it through a
        /// lambda so the machine picks up the replacement.
        /// </summary>
        private IBotAiState _moveState;

        public BotSurvivalAiLogic(IBot bot, ICharactersStorage characterStorage, ISpawnPointProviderPlayer pointProviderPlayer,
                ISpawnPointProviderLandingArea pointProviderLandingArea, IDropItemMediator dropItemMediator,
                IUnityAPI unityAPI, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _aiModel = _bot.AiModel;
            _characterStorage = characterStorage;
            _pointproviderPlayer = pointProviderPlayer;
            _pointProviderLandingArea = pointProviderLandingArea;
            _deathAreaController = deathAreaController;

            Action<float> emptyMethod = dt => { };

            _findsTargetState = new BotAiFindTargetState(bot, _characterStorage, unityAPI);
            _attacksTargetState = new BotAiAttackTargetState(bot, unityAPI);
            // Until a weapon is taken, moving uses the landing-area spawn points.
            _moveState = new BotAiMoveState(bot, _pointProviderLandingArea);
            _stopState = new BotAiStopState(bot);
            _findWeaponState = new BotAiFindWeaponState(bot, dropItemMediator, _deathAreaController);

            // Example: a roll of 12.5 is at most 30, so movement starts in Nothing; a roll of 64
            // starts it in Moving, giving roughly three idle starts in ten.
            var isStartNothingState = UnityEngine.Random.Range(0f, 100f) <= InitMoveNothingStateChance;
            var initState = isStartNothingState ? EBotAiState.Nothing : EBotAiState.Moving;

            _moveFsm = new SimpleFsm<EBotAiState>(initState);
            _moveFsm.AddState(EBotAiState.Nothing, emptyMethod);
            // A lambda rather than a method group: a method group would stay bound to this first
            // move-state object, while the lambda reads the _moveState field on every tick and so
            // runs the death-area state once it is swapped in.
            _moveFsm.AddState(EBotAiState.Moving, (dt) => { _moveState.CustomUpdate(dt); });
            _moveFsm.AddState(EBotAiState.Stopping, _stopState.CustomUpdate);
            _moveFsm.AddState(EBotAiState.FindWeapon, _findWeaponState.CustomUpdate);

            // Aiming starts idle; in this class it first leaves Nothing when a weapon is equipped
            // or a target-character change arrives.
            _aimFsm = new SimpleFsm<EBotAiState>(EBotAiState.Nothing);
            _aimFsm.AddState(EBotAiState.Nothing, emptyMethod);
            _aimFsm.AddState(EBotAiState.FindsTarget, _findsTargetState.CustomUpdate);
            _aimFsm.AddState(EBotAiState.AttacksTarget, _attacksTargetState.CustomUpdate);

            ConfigureBindEvents();
        }

        private void ConfigureBindEvents()
        {
            // Only OnBuilded is bound to the bot at construction; the remaining bot-side handlers
            // are attached inside it, where the hitting controller, inventory and weapons
            // container are used.
            _bot.OnBuilded += OnBuilded;

            _aiModel.OnChangeTargetCharacter += OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition += OnChangeTargetPosition;
            _aiModel.OnChangeBotMoveAiState += OnChangeAiMoveState;
            _aiModel.OnAirdrop += OnAirDrop;
        }

        private void OnBuilded()
        {
            // One-shot: it removes itself first, so a later build event cannot subscribe the
            // handlers a second time.
            _bot.OnBuilded -= OnBuilded;

            _bot.OnDie += OnBotDie;
            _bot.OnChangeLocal += OnChangeLocal;
            _bot.AvatarHittingController.OnDropItemsArea += OnEnterDropItemArea;
            _bot.Inventory.Weapons.OnAddItem += OnTakeWeapon;
            _bot.WeaponsContainer.OnCurrentWeaponShot += OnCurrentWeaponShot;
        }

        private void OnChangeLocal(bool isLocal)
        {
            // When the bot becomes local while drop items are already in its area, pickup runs at
            // once rather than waiting for the next area event.
            if (isLocal && _bot.AvatarHittingController.DropItemsInAreaCount > 0)
                OnEnterDropItemArea(true);
        }

        private void OnBotDie()
        {
            // Same death reset as in the deathmatch logic: both machines idle, movement target
            // cleared, model states set to Nothing.
            if (_bot.IsLocal)
            {
                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);
                _aiModel.SetTargetPosition(null);

                _aiModel.SetCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        private void OnEnterDropItemArea(bool dropItemInArea)
        {
            if (_bot.IsLocal && dropItemInArea)
            {
                // Both loops walk ToList copies, so Take and Destroy can change the underlying
                // collections during the loop without breaking enumeration.
                foreach (var dropItem in _bot.AvatarHittingController.DropItemsInArea.ToList())
                {
                    foreach (var itemData in dropItem.GetItems().ToList())
                        dropItem.Take(_bot, itemData);

                    // A drop item emptied by the takes is destroyed; one that still holds items
                    // stays in the world.
                    if (dropItem.Count == 0)
                        dropItem.Destroy();
                }
            }
        }

        private void OnTakeWeapon(IInventoryItem inventoryItem)
        {
            // Equips the item only if the container has no weapon yet; the as cast yields null for
            // an item that is not an IWeapon.
            if (_bot.WeaponsContainer.HasWeapon == false)
            {
                _bot.WeaponsContainer.SetCurrentWeapon(inventoryItem as IWeapon);
                _bot.WeaponsContainer.SetWeaponsVisibleState(true);
                _bot.WeaponsContainer.CurrentWeapon.SetVisibleHands(false);

                _bot.ControllersContainer.AvatarAnimationController.OnWeaponChange();

                // From here on, moving uses player spawn points and the death area; the Moving
                // lambda runs this object from the next tick.
                _moveState = new BotAiMoveInDeathAreaState(_bot, _pointproviderPlayer, _deathAreaController);

                _moveFsm.Advance(EBotAiState.Moving);
                _aimFsm.Advance(EBotAiState.FindsTarget);

                _aiModel.SetCurrentAiMoveState(EBotAiState.Moving);
                _aiModel.SetCurrentAiAimState(EBotAiState.FindsTarget);
            }

            // Both pickup subscriptions are removed after the first weapon is added to the
            // inventory, whether or not it was equipped, so this handler and automatic area pickup
            // run only once.
            _bot.AvatarHittingController.OnDropItemsArea -= OnEnterDropItemArea;
            _bot.Inventory.Weapons.OnAddItem -= OnTakeWeapon;
        }

        private void OnCurrentWeaponShot()
        {
            // After each shot, every backpack ammo item whose data name matches the current
            // weapon's bullet name gets ChangeQuantity(1); with two matching stacks, both are
            // changed.
            var backpackItems = _bot.Inventory.Backpack.GetContainsItems();

            foreach (var item in backpackItems)
            {
                if (item.ItemType == EInventoryItemType.Ammo &&
                        item.Data.Name == _bot.WeaponsContainer.CurrentWeapon.WeaponData.BulletName)
                {
                    item.Data.ChangeQuantity(1);
                }
            }
        }

        private void OnChangeTargetCharacter(ICharacter character)
        {
            if (_bot.IsLocal)
            {
                var newState = character == null ? EBotAiState.FindsTarget : EBotAiState.AttacksTarget;
                _aimFsm.Advance(newState);

                _aiModel.SetCurrentAiAimState(newState);
            }
        }

        private void OnChangeTargetPosition(Vector3? position)
        {
            // While the bot is in FindWeapon, target-position changes do not pull movement out of
            // it; otherwise a position means Moving and null means Stopping.
            if (_bot.IsLocal && _moveFsm.CurrentState != EBotAiState.FindWeapon)
            {
                var newState = position.HasValue ? EBotAiState.Moving : EBotAiState.Stopping;
                _moveFsm.Advance(newState);

                _aiModel.SetCurrentAiMoveState(newState);
            }
        }

        private void OnChangeAiMoveState(EBotAiState state)
        {
            // Same guard as OnChangeTargetPosition's counterpart in deathmatch: no re-advance when
            // already in the requested state.
            if (_bot.IsLocal && _moveFsm.CurrentState != state)
            {
                _moveFsm.Advance(state);

                _aiModel.SetCurrentAiMoveState(state);
            }
        }

        private void OnAirDrop(Vector3 position)
        {
            // Subscribed for local and remote bots alike; OnTouchGround removes itself on the
            // first ground touch.
            _bot.AvatarHittingController.OnTouchGround += OnTouchGround;

            if (_bot.IsLocal)
            {
                // The target is cleared and both machines idle, so the bot neither steers nor aims
                // until it touches ground.
                _aiModel.SetTargetPosition(null);

                _moveFsm.Advance(EBotAiState.Nothing);
                _aimFsm.Advance(EBotAiState.Nothing);

                _aiModel.SetCurrentAiMoveState(EBotAiState.Nothing);
                _aiModel.SetCurrentAiAimState(EBotAiState.Nothing);
            }
        }

        private void OnTouchGround()
        {
            _bot.AvatarHittingController.OnTouchGround -= OnTouchGround;

            if (_bot.IsLocal)
            {
                // Landing sends movement to FindWeapon; aiming stays in Nothing until a weapon is
                // equipped or a target change arrives.
                _moveFsm.Advance(EBotAiState.FindWeapon);

                _aiModel.SetCurrentAiMoveState(EBotAiState.FindWeapon);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Remote and dead bots are not ticked; movement is updated before aiming.
            if (_bot.IsLocal == false || _bot.Model.IsLive == false)
                return;

            _moveFsm.CustomUpdate(deltaTime);
            _aimFsm.CustomUpdate(deltaTime);
        }

        private void ShowDebugLines()
        {
            // Editor-only drawing: red to the target character, magenta to the movement target,
            // blue upward ray when there is none.
            if (_aiModel.TargetCharacter != null)
                Debug.DrawLine(_bot.Position, _aiModel.TargetCharacter.Position, Color.red);

            if (_aiModel.TargetPosition.HasValue)
                Debug.DrawLine(_bot.Position, _aiModel.TargetPosition.Value, Color.magenta);
            else
                Debug.DrawRay(_bot.Position, Vector3.up, Color.blue);
        }

        public void Dispose()
        {
            // Releases the handlers added in OnBuilded and the model subscriptions; OnTakeWeapon
            // removes the pickup and weapon-add handlers itself.
            _bot.OnChangeLocal -= OnChangeLocal;
            _bot.OnDie -= OnBotDie;
            _bot.WeaponsContainer.OnCurrentWeaponShot -= OnCurrentWeaponShot;

            _aiModel.OnChangeTargetCharacter -= OnChangeTargetCharacter;
            _aiModel.OnChangeTargetPosition -= OnChangeTargetPosition;
            _aiModel.OnChangeBotMoveAiState -= OnChangeAiMoveState;
        }
    }
}
