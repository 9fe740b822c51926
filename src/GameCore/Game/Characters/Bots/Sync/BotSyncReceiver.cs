using System;
using System.Collections.Generic;
using UnityEngine;
using General.Interfaces;
using Network.Interfaces;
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
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkEventSystem _networkEventSystem;
        private readonly INetworkRoomDataProvider _networkRoomDataProvider;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IWeaponDataProvider _weaponDataProvider;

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
            _networkEventSystem.OnReciveEvent += OnReciveEvent;

            _eventHandlers.Add(100, BotListEvent);
            _eventHandlers.Add(101, AddBotEvent);
            _eventHandlers.Add(102, RemoveBotEvent);
            _eventHandlers.Add(104, BotSpawnEvent);
            _eventHandlers.Add(105, BotDieEvent);
            _eventHandlers.Add(106, BotStatisticEvent);
            _eventHandlers.Add(107, BotsHpEvent);
            _eventHandlers.Add(108, BotChangeTargetCharacterEvent);
            _eventHandlers.Add(109, BotChangeTargetPosition);
            _eventHandlers.Add(110, BotReloadEvent);
            _eventHandlers.Add(114, BotAirdropEvent);
            _eventHandlers.Add(115, BotChangeWeaponEvent);

            _eventHandlers.Add(111, BotChangeAiMoveState);
            _eventHandlers.Add(113, BotChangeAiAimState);
            _eventHandlers.Add(116, BotChangeShotAvailable);
        }

        private void OnReciveEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if(_eventHandlers.ContainsKey(eventId))
                _eventHandlers[eventId].Invoke(content);
        }

        #region Bot List Sync

        private void BotListEvent(IDictionary<byte, object> content)
        {
            var bots = content[5] as IDictionary<int, string>;
            if (bots != null)
            {
                foreach (var bot in bots)
                {
                    var botId = bot.Key;
                    var botData = bot.Value;

                    if(_botManager.GetBotById(botId) == null)
                    {
                        IBot newBot = null;
                        if(_networkRoomDataProvider.GetGameMode() == EGameMode.Deathmatch)
                        {
                            newBot = _botManager.CreateSpawnDetmatchBot(botId, false);
                        }
                        else if(_networkRoomDataProvider.GetGameMode() == EGameMode.Survival)
                        {
                            newBot = _botManager.CreateSpawnSurvivalBot(botId, false);
                        }

                        if (newBot != null && string.IsNullOrEmpty(botData) == false)
                        {
                            newBot.StatisticContainer.Deserialize(botData);
                        }
                    }
                }
            }
        }

        private void AddBotEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];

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
            var botId = (int)content[0];
            _botManager.RemoveBot(botId);
        }

        #endregion

        #region Character Events

        private void BotSpawnEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var position = (Vector3)content[1];
            var areaPosition = (Vector3)content[2];

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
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
                
                bot.ControllersContainer.AvatarController.SetRotation(areaPosition);
                bot.Spawn();
                bot.Model.SetHp(bot.Model.MaxHp);
            }
        }

        private void BotDieEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var killerCharacterId = (int)content[3];
            var assistsCharacterIds = (int[])content[4];
            var hitType = (EHitType)(int)content[10];
            var killerWeaponType = (EWeaponType)(int)content[11];
            var weaponName = (string)content[12];

            var bot = _botManager.GetBotById(botId);
            if (bot == null)
            {
                return;
            }

            bot.Model.RaiseDieEvent(hitType, killerWeaponType, killerCharacterId, weaponName, assistsCharacterIds);
        }

        private void BotStatisticEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var statisticJson = (string)content[5];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
            {
                return;
            }

            bot.StatisticContainer.Deserialize(statisticJson);
        }

        private void BotsHpEvent(IDictionary<byte, object> content)
        {
            var bots = content[8] as IDictionary<int, int>;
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
            var botId = (int)content[0];
            var botPosition = (Vector3)content[1];
            var areaPosition = (Vector3)content[2];
            Vector3? targetPosition = null;
            if (content.ContainsKey(7))
            {
                targetPosition = (Vector3)content[7];
            }

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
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

                bot.AiModel.SetTargetPosition(targetPosition);
            }
        }

        private void BotChangeTargetCharacterEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            var targetCharacter = content.ContainsKey(6) ? _charactersStorage.GetCharacterById((int)content[6]) : null;
            bot.AiModel.SetTargetCharacter(targetCharacter);
        }

        private void BotReloadEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var bot = _botManager.GetBotById(botId);
            if (bot == null || bot.WeaponsContainer.CurrentWeapon == null)
                return;

            bot.WeaponsContainer.CurrentWeapon.WeaponAnimatorController.Reload();
        }

        private void BotAirdropEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var position = (Vector3)content[1];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            bot.AiModel.RaiseOnAirdrop(position);
        }

        private void BotChangeAiMoveState(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var currentState = (EBotAiState)(int)content[13];
            var botPosition = (Vector3)content[1];
            var areaPosition = (Vector3)content[2];

            var bot = _botManager.GetBotById(botId);
            if (bot != null)
            {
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
            var botId = (int)content[0];
            var currentState = (EBotAiState)(int)content[13];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            bot.AiModel.SetCurrentAiAimState(currentState);
        }

        private void BotChangeShotAvailable(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var shotAvailable = (bool)content[13];
            var bot = _botManager.GetBotById(botId);
            if (bot == null)
                return;

            bot.AiModel.SetShotAvaialble(shotAvailable);
        }

        private void BotChangeWeaponEvent(IDictionary<byte, object> content)
        {
            var botId = (int)content[0];
            var weaponName = (string)content[12];
            var bot = _botManager.GetBotById(botId);
            if(bot != null)
            {
                var newWeapon = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Weapon, weaponName);
                var weaponData = _weaponDataProvider.GetWeaponData(weaponName);
                var ammo = _inventoryItemFactory.CreateItem(bot, EInventoryItemType.Ammo, weaponData.BulletName);
                ammo.Data.ChangeQuantity(9999999);

                bot.Inventory.Weapons.PushItem(newWeapon);
                bot.Inventory.Backpack.PushItem(ammo);
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            _networkEventSystem.OnReciveEvent -= OnReciveEvent;
        }

        #endregion
    }
}
