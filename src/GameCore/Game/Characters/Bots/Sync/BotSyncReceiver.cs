/*
 * Applies bot state received over the network to the local bot objects. BindReceiveEvents
 * subscribes to the network event system and fills a table that maps event ids to handlers.
 * OnReciveEvent then sends each event's content dictionary to the matching handler. Each handler
 * reads its values by BotSyncKeys, looks the bot up through the bot manager and creates, removes,
 * moves, heals or retargets it, or hands it a weapon. Dispose removes the subscription, and
 * BindReceiveEvents must run only once per instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using General.Interfaces;
using Network.Interfaces;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.Data;


namespace GameCore.Game.Characters.Bots.Sync
{
    public class BotSyncReceiver : IBotSyncReceiver, IDisposable
    {
        /// <summary>
        /// Services the handlers use to find or create bots and characters, read the game mode, and
        /// build inventory items. The constructor stores them without null checks.
        /// </summary>
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly INetworkRoomDataProvider _networkRoomDataProvider;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IWeaponDataProvider _weaponDataProvider;

        /// <summary>
        /// Maps a network event id to the handler for its payload. It is empty until
        /// BindReceiveEvents fills it, and only the ids added there are ever handled.
        /// </summary>
        private readonly IDictionary<byte, Action<IDictionary<byte, object>>> _eventHandlers;

        public BotSyncReceiver(
            IBotManager botManager,
            ICharactersStorage charactersStorage,
            INetworkEventSystem networkEventSystem,
            INetworkRoomDataProvider networkRoomDataProvider,
            IInventoryItemFactory inventoryItemFactory,
            IWeaponDataProvider weaponDataProvider)
        {
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _networkEventSystem = networkEventSystem;
            _networkRoomDataProvider = networkRoomDataProvider;
            _inventoryItemFactory = inventoryItemFactory;
            _weaponDataProvider = weaponDataProvider;

            _eventHandlers = new Dictionary<byte, Action<IDictionary<byte, object>>>();
        }

        public void BindReceiveEvents()
        {
            // The subscription comes before the table is filled. A second call would add another
            // subscription and then throw ArgumentException at the first Add, because
            // Dictionary.Add rejects keys that already exist.
            _networkEventSystem.OnReciveEvent += OnReciveEvent;

            _eventHandlers.Add(ENetworkEvents.BotList, BotListEvent);
            _eventHandlers.Add(ENetworkEvents.AddBot, AddBotEvent);
            _eventHandlers.Add(ENetworkEvents.RemoveBot, RemoveBotEvent);
            _eventHandlers.Add(ENetworkEvents.BotSpawn, BotSpawnEvent);
            _eventHandlers.Add(ENetworkEvents.BotDie, BotDieEvent);
            _eventHandlers.Add(ENetworkEvents.BotStatistic, BotStatisticEvent);
            _eventHandlers.Add(ENetworkEvents.BotsHp, BotsHpEvent);
            _eventHandlers.Add(ENetworkEvents.BotChangeTargetCharacter, BotChangeTargetCharacterEvent);
            _eventHandlers.Add(ENetworkEvents.BotChangeTargetPosition, BotChangeTargetPosition);
            _eventHandlers.Add(ENetworkEvents.BotReload, BotReloadEvent);
            _eventHandlers.Add(ENetworkEvents.BotAirdrop, BotAirdropEvent);
            _eventHandlers.Add(ENetworkEvents.BotChangeWeapon, BotChangeWeaponEvent);

            _eventHandlers.Add(ENetworkEvents.BotChangeMoveAiState, BotChangeAiMoveState);
            _eventHandlers.Add(ENetworkEvents.BotChangeAimAiState, BotChangeAiAimState);
            _eventHandlers.Add(ENetworkEvents.BotChangeShotAvailable, BotChangeShotAvailable);
        }

        /// <summary>
        /// Ids with no registered handler are dropped silently, and senderId is not used. Handlers
        /// unbox values straight from content. A missing key throws KeyNotFoundException, and a
        /// value boxed as another type throws InvalidCastException.
        /// </summary>
        private void OnReciveEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if(_eventHandlers.ContainsKey(eventId))
                _eventHandlers[eventId].Invoke(content);
        }

        #region Bot List Sync

        private void BotListEvent(IDictionary<byte, object> content)
        {
            // The Statistic key holds a map from bot id to that bot's serialized statistics. The
            // `as` cast turns a value of any other type into null, so nothing is created. A
            // missing key still throws.
            var bots = content[BotSyncKeys.Statistic] as IDictionary<int, string>;
            if (bots != null)
            {
                foreach (var bot in bots)
                {
                    var botId = bot.Key;
                    var botData = bot.Value;

                    // Only ids unknown to the bot manager get a bot, so bots that already exist
                    // keep their current statistics.
                    if(_botManager.GetBotById(botId) == null)
                    {
                        IBot newBot = null;
                        // Only Deathmatch and Survival create a bot. In any other mode newBot
                        // stays null and the statistics are skipped.
                        if(_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
                        {
                            newBot = _botManager.CreateSpawnDetmatchBot(botId, false);
                        }
                        else if(_networkRoomDataProvider.GetGameMode() == EGameMode.Survival)
                        {
                            newBot = _botManager.CreateSpawnSurvivalBot(botId, false);
                        }

                        // An empty or null statistics string leaves the new bot with whatever
                        // statistics it was created with.
                        if (newBot != null && string.IsNullOrEmpty(botData) == false)
                        {
                            newBot.StatisticContainer.Deserialize(botData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the bot for the current game mode, with the same false flag as the list handler.
        /// This handler does not check whether the id already exists.
        /// </summary>
        private void AddBotEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];

            if(_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
            {
                _botManager.CreateSpawnDetmatchBot(botId, false);
            }
            else if(_networkRoomDataProvider.GetGameMode() == EGameMode.Survival)
            {
                _botManager.CreateSpawnSurvivalBot(botId, false);
            }
        }

        private void RemoveBotEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            _botManager.RemoveBot(botId);
        }

        #endregion

        #region Character Events

        private void BotSpawnEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            // Position and rotation must arrive boxed as Vector3, or these casts throw.
            var position = (Vector3)content[BotSyncKeys.Position];
            var rotation = (Vector3)content[BotSyncKeys.Rotation];

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
                // With the agent on, it is switched off for the move and back on afterwards, so it
                // ends in the state it started in. If it was already off, the position is set
                // directly and the agent stays off.
                if (bot.ControllersContainer.AvatarController.NavMeshAgentState)
                {
                    bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
                    bot.ControllersContainer.AvatarController.SetPosition(position);
                    bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                }
                else
                {
                    bot.ControllersContainer.AvatarController.SetPosition(position);
                }
                
                bot.ControllersContainer.AvatarController.SetRotation(rotation);
                // Hp is set after Spawn, so the bot always ends this event at MaxHp.
                bot.Spawn();
                bot.Model.SetHp(bot.Model.MaxHp);
            }
        }

        private void BotDieEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var killerCharacterId = (int)content[BotSyncKeys.KillerId];
            var assistsCharacterIds = (int[])content[BotSyncKeys.Assists];
            // The enums travel as boxed ints. Unboxing needs the exact type, so each value is cast
            // to int first and then to the enum.
            var hitType = (EHitType)(int)content[BotSyncKeys.HitType];
            var killerWeaponType = (EWeaponType)(int)content[BotSyncKeys.WeaponType];
            var weaponName = (string)content[BotSyncKeys.WeaponKey];

            // All fields are read before the lookup, so a malformed event throws even when the bot
            // is unknown.
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
            {
                return;
            }

            // The killer, assists, hit type and weapon are passed on to the bot model's die event
            // rather than applied here.
            bot.Model.RaiseDieEvent(hitType, killerWeaponType, killerCharacterId, weaponName, assistsCharacterIds);
        }

        private void BotStatisticEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var statisticJson = (string)content[BotSyncKeys.Statistic];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
            {
                return;
            }

            // The whole statistics object is rebuilt from the received string, not merged with it.
            bot.StatisticContainer.Deserialize(statisticJson);
        }

        private void BotsHpEvent(IDictionary<byte, object> content)
        {
            // A map from bot id to hp. Any other value type makes the whole event a no-op, and
            // unknown ids are skipped one by one.
            var bots = content[BotSyncKeys.BotHP] as IDictionary<int, int>;
            if (bots != null)
            {
                foreach (var bot in bots)
                {
                    var botId = bot.Key;
                    var botHp = bot.Value;

                    var currentBot = _botManager.GetBotById(botId);
                    if (currentBot == null)
                    {
                        continue;
                    }

                    currentBot.Model.SetHp(botHp);
                }
            }
        }

        #endregion

        #region AI events

        private void BotChangeTargetPosition(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var botPosition = (Vector3)content[BotSyncKeys.Position];
            var rotation = (Vector3)content[BotSyncKeys.Rotation];
            // TargetPosition is optional. Without it, null is passed below.
            Vector3? targetPosition = null;
            if (content.ContainsKey(BotSyncKeys.TargetPosition))
            {
                targetPosition = (Vector3)content[BotSyncKeys.TargetPosition];
            }

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
                // Local positions more than 2 units from the received one are snapped, and only
                // while the bot is alive. For example, a local position of (0,0,0) against a
                // received (3,0,0) is a distance of 3 and gets snapped, but a received (1.5,0,0)
                // does not.
                if (Vector3.Distance(bot.Position, botPosition) > 2f && bot.Model.IsLive)
                {
                    Debug.LogWarning($"Warning. Set force position. Distance: {Vector3.Distance(bot.Position, botPosition)}");
                    
                    if (bot.ControllersContainer.AvatarController.NavMeshAgentState)
                    {
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
                        bot.ControllersContainer.AvatarController.SetPosition(botPosition);
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                    }
                    else
                    {
                        bot.ControllersContainer.AvatarController.SetPosition(botPosition);
                    }
                }

                // The target is applied whether or not a snap happened.
                bot.AiModel.SetTargetPosition(targetPosition);
            }
        }

        private void BotChangeTargetCharacterEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            // The Target key is optional. When it is absent, null is passed, and otherwise the id
            // is resolved through the characters storage.
            var targetCharacter = content.ContainsKey(BotSyncKeys.Target) ? _charactersStorage.GetCharacterById((int)content[BotSyncKeys.Target]) : null;
            bot.AiModel.SetTargetCharacter(targetCharacter);
        }

        private void BotReloadEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var bot = _botManager.GetBotById(botId);
            // A reload needs both the bot and its current weapon, and the event is ignored if
            // either is missing.
            if (bot == null || bot.WeaponsContainer.CurrentWeapon == null)
                return;

            bot.WeaponsContainer.CurrentWeapon.WeaponAnimatorController.Reload();
        }

        private void BotAirdropEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var position = (Vector3)content[BotSyncKeys.Position];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            // The airdrop position is passed on to the AI model's event; nothing else is changed
            // here.
            bot.AiModel.RaiseOnAirdrop(position);
        }

        private void BotChangeAiMoveState(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            // The state travels as a boxed int under the BoolState key, which the shot handler
            // also uses for a bool. What that key holds depends on the event id.
            var currentState = (EBotAiState)(int)content[BotSyncKeys.BoolState];
            var botPosition = (Vector3)content[BotSyncKeys.Position];
            var rotation = (Vector3)content[BotSyncKeys.Rotation];

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
                // The move state is set first, and then the position is corrected with the same
                // 2-unit, alive-only rule as the target-position handler.
                bot.AiModel.SetCurrentAiMoveState(currentState);
                if (Vector3.Distance(bot.Position, botPosition) > 2f && bot.Model.IsLive)
                {
                    Debug.LogWarning($"Warning. Set force position. Distance: {Vector3.Distance(bot.Position, botPosition)}");

                    if (bot.ControllersContainer.AvatarController.NavMeshAgentState)
                    {
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(false);
                        bot.ControllersContainer.AvatarController.SetPosition(botPosition);
                        bot.ControllersContainer.AvatarController.SetNavMeshAgentState(true);
                    }
                    else
                    {
                        bot.ControllersContainer.AvatarController.SetPosition(botPosition);
                    }
                }
            }
        }

        private void BotChangeAiAimState(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            // Same int-under-BoolState encoding as the move state.
            var currentState = (EBotAiState)(int)content[BotSyncKeys.BoolState];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            bot.AiModel.SetCurrentAiAimState(currentState);
        }

        private void BotChangeShotAvailable(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            // Here BoolState must hold a boxed bool.
            var shotAvailable = (bool)content[BotSyncKeys.BoolState];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            bot.AiModel.SetShotAvaialble(shotAvailable);
        }

        private void BotChangeWeaponEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[BotSyncKeys.Id];
            var weaponName = (string)content[BotSyncKeys.WeaponKey];
            var bot = _botManager.GetBotById(botId);
            if(bot != null)
            {
                // The weapon name serves three purposes: it creates the weapon item, it looks up
                // the weapon data, and it gives the bullet name for the matching ammo item.
                var newWeapon = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Weapon, weaponName);
                var weaponData = _weaponDataProvider.GetWeaponData(weaponName);
                var ammo = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Ammo, weaponData.BulletName);
                // The ammo quantity is changed by 9999999 before the item goes into the backpack.
                ammo.Data.ChangeQuantity(9999999);

                // The weapon goes into the weapons section and the ammo into the backpack. Both
                // items are created for this bot by the factory.
                bot.Inventory.Weapons.PushItem(newWeapon);
                bot.Inventory.Backpack.PushItem(ammo);
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Only the subscription is removed. The handler table stays filled, so
            // BindReceiveEvents cannot be called again on this instance without throwing.
            _networkEventSystem.OnReciveEvent -= OnReciveEvent;
        }

        #endregion
    }
}
