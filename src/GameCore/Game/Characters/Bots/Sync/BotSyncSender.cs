/*
 * Mirrors bot state from the master client to the other players as network events. BindSendEvents
 * hooks player-connect and master-change events plus character add and remove; each added bot then
 * gets handlers on its spawn, death, statistics, AI model and weapon. Each handler packs a
 * Dictionary<byte, object> keyed by BotSyncKeys and sends it with MasterRaiseEvent to
 * ETargetGroup.Others, and most send only while the bot is local to this client. CustomUpdate also
 * sends an HP snapshot of all bots on a timer, using _lastSendBotHps, which OnRemoveCharacter
 * trims. Dispose undoes the subscriptions made in BindSendEvents.
 */
using UnityEngine;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using General.Interfaces;
using GameCore.Game.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using Network.Interfaces;
using System.Collections.Generic;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Enums;

namespace GameCore.Game.Characters.Bots.Sync
{
    public class BotSyncSender : IBotSyncSender, IUpdatable, System.IDisposable
    {
        /// <summary>
        /// Seconds between HP broadcasts; at 60 frames per second (deltaTime about 0.0167) roughly
        /// 20 frames pass between sends.
        /// </summary>
        private const float SyncHpTimer = 0.33f;

        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly INetworkEventSystem _networkEventSystem;

        /// <summary>
        /// Starts at 0, so the first CustomUpdate that runs on the master with at least one bot
        /// sends HP at once.
        /// </summary>
        private float _syncHpTimer;
        /// <summary>
        /// Last HP per bot id. The whole map is sent each time, so a removed bot's entry must be
        /// dropped to leave the snapshot.
        /// </summary>
        private readonly IDictionary<int, int> _lastSendBotHps;
        /// <summary>
        /// Magazines that already carry a reload handler, compared as objects. Switching back to an
        /// earlier weapon then adds no second handler and sends no duplicate reload events.
        /// </summary>
        private readonly HashSet<object> _reloadBoundMagazines = new HashSet<object>();

        public BotSyncSender(IBotManager botManager, ICharactersStorage charactersStorage, INetworkEventSystem networkEventSystem)
        {
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _networkEventSystem = networkEventSystem;

            _lastSendBotHps = new Dictionary<int, int>();
        }

        /// <summary>
        /// Nothing is sent until this runs. Each call adds another set of handlers, so calling it
        /// twice would send every event twice. Dispose removes these four subscriptions.
        /// </summary>
        public void BindSendEvents()
        {
            _networkEventSystem.OnPlayerConnected += OnPlayerConnected;
            _networkEventSystem.OnChangeMaster += OnChangeMaster;

            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        /// <summary>
        /// Catch-up for a joining player: one event with every bot's statistics, then a replay of
        /// each bot's current AI state. It goes to ETargetGroup.Others, so all other players
        /// receive it, not only the newcomer. Nothing is sent when there are no bots.
        /// </summary>
        private void OnPlayerConnected(int playerId)
        {
            if (_botManager.BotsCount == 0) return;

            var spawnerBotsData = new Dictionary<byte, object>();

            var statistic = new Dictionary<int, string>();
            foreach (var bot in _botManager.GetBots())
            {
                // A bot with no kills, deaths or assists sends an empty string instead of
                // serialized data. For example, 0+0+0 gives "", while 2 kills and 1 assist give
                // the Serialize() output.
                var statisticCount = bot.StatisticContainer.Kills + bot.StatisticContainer.Deaths + bot.StatisticContainer.Assists;
                var statisticString = statisticCount > 0 ? bot.StatisticContainer.Serialize() : string.Empty;

                // Each bot gets an entry, even an empty one, so the list covers every bot id.
                statistic[bot.Id] = statisticString;
            }
            spawnerBotsData.Add(BotSyncKeys.Statistic, statistic);

            _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotList, spawnerBotsData, ETargetGroup.Others);

            // The replay goes through the normal change handlers, and each one checks IsLocal, so
            // only bots owned by this client have their state sent.
            foreach (var bot in _botManager.GetBots())
            {
                OnBotChangeAimState(bot, bot.AiModel.CurrentAiAimState);
                OnBotChangeMoveAiState(bot, bot.AiModel.CurrentAiMoveState);
                OnBotChangeTargetCharacter(bot, bot.AiModel.TargetCharacter);
                OnBotChangeTargetPosition(bot, bot.AiModel.TargetPosition);
                OnBotChangeShotAvailable(bot, bot.AiModel.ShotAvaialble);
            }
        }

        /// <summary>
        /// When this client becomes master it takes over every bot by marking it local. From then
        /// on, the IsLocal-guarded handlers send from here. If another player became master,
        /// nothing changes.
        /// </summary>
        private void OnChangeMaster(int masterId)
        {
            if (_networkEventSystem.LocalPlayerIsMaster)
            {
                foreach (var bot in _botManager.GetBots())
                {
                    bot.SetIsLocal(true);
                }
            }
        }

        private void OnAddCharacter(ICharacter character)
        {
            // Only bots are announced. The handlers below capture the character, and this file
            // never detaches them.
            if (character.IsBot)
            {
                var spawnBotData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.AddBot, spawnBotData, ETargetGroup.Others);

                character.OnSpawn += () => OnBotSpawn(character);
                character.StatisticContainer.OnChange += () => OnStatisticChange(character);
                character.Model.OnDie += (hitType, weaponType, damageOwnerId, weaponName, assits) =>
                {
                    OnBotDie(character, hitType, weaponType, damageOwnerId, weaponName, assits);
                };

                // Only characters that are IBot get the AI and weapon hooks. Any other bot
                // character still forwards spawn, statistics and death.
                var bot = character as IBot;
                if (bot != null)
                {
                    bot.AiModel.OnChangeTargetCharacter += target => OnBotChangeTargetCharacter(bot, target);
                    bot.AiModel.OnChangeTargetPosition += position => OnBotChangeTargetPosition(bot, position);
                    bot.AiModel.OnAirdrop += position => OnBotAirDrop(bot, position);

                    bot.AiModel.OnChangeBotMoveAiState += state => OnBotChangeMoveAiState(bot, state);
                    bot.AiModel.OnChangeBotAimState += state => OnBotChangeAimState(bot, state);
                    bot.AiModel.OnChangeShotAvaialble += state => OnBotChangeShotAvailable(bot, state);

                    bot.WeaponsContainer.OnChangeCurrentWeapon += (weaponKey) =>
                    {
                        BotCurrentWeaponChange(bot);
                    };
                    // Announces the weapon the bot holds when it is added, without waiting for a
                    // change event.
                    BotCurrentWeaponChange(bot);
                }
            }
        }

        /// <summary>
        /// Sends the name of the current weapon. If the bot has no weapon, nothing is sent and no
        /// reload hook is attached. The reload hook is attached only the first time a given
        /// magazine object is seen.
        /// </summary>
        private void BotCurrentWeaponChange(IBot bot)
        {
            if (bot.WeaponsContainer.HasWeapon)
            {
                if (_reloadBoundMagazines.Add(bot.WeaponsContainer.CurrentWeapon.WeaponMagazine))
                {
                    bot.WeaponsContainer.CurrentWeapon.WeaponMagazine.OnReload += (reloadState) =>
                    {
                        OnBotWeaponReload(bot);
                    };
                }
                var weaponChangeData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = bot.Id,
                    [BotSyncKeys.WeaponKey] = bot.WeaponsContainer.CurrentWeapon.Name
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeWeapon, weaponChangeData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Removes the bot's HP entry so later HP snapshots leave it out, then tells the other
        /// players to remove the bot.
        /// </summary>
        private void OnRemoveCharacter(ICharacter character)
        {
            if (character.IsBot)
            {
                if (_lastSendBotHps.ContainsKey(character.Id))
                {
                    _lastSendBotHps.Remove(character.Id);
                }

                var despawnData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.RemoveBot, despawnData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Spawn position and rotation are sent only by the client that owns the bot.
        /// </summary>
        private void OnBotSpawn(ICharacter character)
        {
            if (character.IsLocal)
            {
                var spawnBotData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.Position] = character.Position,
                    [BotSyncKeys.Rotation] = character.Model.Rotation
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotSpawn, spawnBotData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// The hit type and weapon type enums are cast to int for transport. The assist ids and
        /// weapon name go as they are.
        /// </summary>
        private void OnBotDie(ICharacter character, GameCore.Game.Characters.Avatars.Enums.EHitType hitType, GameCore.Game.Characters.Weapons.Enums.EWeaponType weaponType, int killerId, string weaponName, int[] assistIds)
        {
            if (character.IsLocal)
            {
                var dieBotData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.KillerId] = killerId,
                    [BotSyncKeys.Assists] = assistIds,
                    [BotSyncKeys.HitType] = (int)hitType,
                    [BotSyncKeys.WeaponType] = (int)weaponType,
                    [BotSyncKeys.WeaponKey] = weaponName,
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotDie, dieBotData, ETargetGroup.Others);
            }
        }

        private void OnStatisticChange(ICharacter character)
        {
            if (character.IsLocal)
            {
                var statistic = character.StatisticContainer.Serialize();
                var statisticData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.Statistic] = statistic
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotStatistic, statisticData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// When the target is null, the Target key is left out, so a cleared target is signalled by
        /// the key's absence.
        /// </summary>
        private void OnBotChangeTargetCharacter(ICharacter character, ICharacter target)
        {
            if (character.IsLocal)
            {
                var changeTargetData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                };
                if (target != null)
                {
                    changeTargetData[BotSyncKeys.Target] = target.Id;
                }
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeTargetCharacter, changeTargetData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Also carries the bot's current position and rotation. TargetPosition is added only when
        /// the nullable has a value; boxing a non-null Vector3? stores a plain Vector3.
        /// </summary>
        private void OnBotChangeTargetPosition(ICharacter character, Vector3? position)
        {
            if (character.IsLocal)
            {
                var changeTargetPositionData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.Position] = character.Model.Position,
                    [BotSyncKeys.Rotation] = character.Model.Rotation
                };
                if (position != null)
                {
                    changeTargetPositionData[BotSyncKeys.TargetPosition] = position;
                }
                
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeTargetPosition, changeTargetPositionData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one has no IsLocal check, so it sends for any bot whose
        /// hooked magazine raises OnReload.
        /// </summary>
        private void OnBotWeaponReload(ICharacter character)
        {
            var weaponReloadData = new Dictionary<byte, object>
            {
                [BotSyncKeys.Id] = character.Id,
            };

            _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotReload, weaponReloadData, ETargetGroup.Others);
        }

        private void OnBotAirDrop(ICharacter character, Vector3 position)
        {
            if (character.IsLocal)
            {
                var airdropData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.Position] = position,
                };

                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotAirdrop, airdropData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// The move state goes as an int under the BoolState key, together with the bot's current
        /// position and rotation.
        /// </summary>
        private void OnBotChangeMoveAiState(ICharacter character, EBotAiState state)
        {
            if (character.IsLocal)
            {
                var changeMoveAiStateData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.BoolState] = (int) state,
                    [BotSyncKeys.Position] = character.Model.Position,
                    [BotSyncKeys.Rotation] = character.Model.Rotation
                };

                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeMoveAiState, changeMoveAiStateData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// The aim state goes as an int under BoolState, without position.
        /// </summary>
        private void OnBotChangeAimState(ICharacter character, EBotAiState state)
        {
            if (character.IsLocal)
            {
                var changeAimStateData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.BoolState] = (int) state
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeAimAiState, changeAimStateData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Here BoolState carries a real bool, unlike the two AI-state handlers that put an int
        /// under the same key.
        /// </summary>
        private void OnBotChangeShotAvailable(IBot character, bool state)
        {
            if (character.IsLocal)
            {
                var changeShotAvailableStateData = new Dictionary<byte, object>
                {
                    [BotSyncKeys.Id] = character.Id,
                    [BotSyncKeys.BoolState] = state
                };
                _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotChangeShotAvailable, changeShotAvailableStateData, ETargetGroup.Others);
            }
        }

        /// <summary>
        /// Brings _lastSendBotHps up to date with each bot's current HP and sends the whole map,
        /// not only the entries that changed. For example, with bots 3 (HP 100) and 7 (HP 40), the
        /// first call adds both; if bot 7 drops to 25, the map becomes {3:100, 7:25} and both
        /// entries are sent again.
        /// </summary>
        private void SyncHpBots()
        {
            var bots = _botManager.GetBots();
            var spawnerBotsData = new Dictionary<byte, object>();
            foreach (var bot in bots)
            {
                if(_lastSendBotHps.ContainsKey(bot.Id))
                {
                    if(_lastSendBotHps[bot.Id] != bot.Model.Hp)
                    {
                        _lastSendBotHps[bot.Id] = bot.Model.Hp;
                    }
                }
                else
                {
                    _lastSendBotHps[bot.Id] = bot.Model.Hp;
                }
            }

            // The payload holds the same dictionary instance that later calls keep updating, not a
            // snapshot of it.
            spawnerBotsData[BotSyncKeys.BotHP] = _lastSendBotHps;
            _networkEventSystem.MasterRaiseEvent(ENetworkEvents.BotsHp, spawnerBotsData, ETargetGroup.Others);
        }

        /// <summary>
        /// Runs only on the master and only while bots exist. Otherwise the timer does not advance
        /// and resumes from where it stopped.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            if (_botManager.BotsCount == 0) return;
            if (!_networkEventSystem.LocalPlayerIsMaster) return;

            _syncHpTimer -= deltaTime;
            if (_syncHpTimer <= 0f)
            {
                // Resets to the full interval instead of carrying over the overshoot. For example,
                // with the timer at 0.02 and deltaTime 0.05, it falls to -0.03 and restarts at
                // 0.33, so the real period runs slightly longer than 0.33.
                _syncHpTimer = SyncHpTimer;
                SyncHpBots();
            }
        }

        /// <summary>
        /// Removes only the four subscriptions made in BindSendEvents. The per-bot handlers
        /// attached in OnAddCharacter are left in place.
        /// </summary>
        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= OnAddCharacter;
            _charactersStorage.OnRemoveCharacter -= OnRemoveCharacter;

            _networkEventSystem.OnPlayerConnected -= OnPlayerConnected;
            _networkEventSystem.OnChangeMaster -= OnChangeMaster;
        }
    }
}
