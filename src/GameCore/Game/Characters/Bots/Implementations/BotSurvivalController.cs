/*
 * Runs bots through a survival round with a landing phase. Before landing, on the master client,
 * each player who joins removes a random bot and each player who leaves creates one. When landing
 * completes, those handlers are dropped. All bots are then hidden and queued for an airdrop, and
 * each gets a death handler. While the airplane is in the jump area, CustomUpdate releases local
 * bots one at a time over reachable spawn points, then steers each falling bot toward its point
 * until it touches the ground.
 */
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using GameCore.Game.SpawnPoints.Containers.Interfaces;
using General.Interfaces;
using Network.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotSurvivalController : IBotSurvivalController, IUpdatable
    {
        private const float ExitBotDealy = 2f;
        /// <summary>
        /// Compared against squared XZ distance, so airdrop points must lie within 40 units
        /// horizontally of the airplane.
        /// </summary>
        private const float SqrDistanceToPointForAirdrop = 40 * 40;
        private const float AirdropTimerSucess = .75f;
        private const float AirdropTimerFail = .1f;
        private const float BackpackDropItemYOffset = 1.15f;
        private const float VelocityDown = -9.5f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IDropItemSpawner _dropItemSpawner;
        private readonly IDropItemSyncManager _dropItemSyncManager;
        private readonly IGameRoundLandingAreaController _gameRoundLandingAreaController;
        private readonly IBotManager _botManager;
        private readonly INetworkProperties _networkProperties;
        private readonly ISpawnPointProvidersContainer _spawnPointProvidersContainer;
        private readonly IUnityAPI _unityAPI;

        private IAirplaneController _airplane;
        /// <summary>
        /// Created only in LangingComplete, so the jump-area handling started by StartFlight relies
        /// on landing having completed first.
        /// </summary>
        private IList<IBot> _botsForAirdrop;
        /// <summary>
        /// Candidate landing points taken from player spawn points; each successful drop removes
        /// the used point.
        /// </summary>
        private IList<Vector3> _pointsForAirdrop;
        /// <summary>
        /// Bots currently falling toward a point; null whenever there are none, and recreated by
        /// AirdropBot on demand.
        /// </summary>
        private List<AirdropBotData> _airdropList;
        private float _counterTime;
        private bool _airdropProcess;

        public BotSurvivalController(
            IGameRoundLandingAreaController gameRoundLandingAreaController,
            IBotManager botManager,
            ISpawnPointProvidersContainer spawnPointProvidersContainer,
            IDropItemSyncManager dropItemSyncManager,
            IUnityAPI unityAPI,
            INetworkProperties networkProperties,
            ICharactersStorage charactersStorage,
            IDropItemSpawner dropItemSpawner)
        {
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
            _spawnPointProvidersContainer = spawnPointProvidersContainer;
            _dropItemSyncManager = dropItemSyncManager;
            _charactersStorage = charactersStorage;
            _networkProperties = networkProperties;
            _dropItemSpawner = dropItemSpawner;
            _botManager = botManager;
            _unityAPI = unityAPI;
        }

        public void Initialization()
        {
            _gameRoundLandingAreaController.AddOnComplete(LangingComplete);

            _charactersStorage.OnAddPlayer += CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer += CharactersStorageOnRemovePlayer;

            _pointsForAirdrop = _spawnPointProvidersContainer.SpawnPointProviderPlayer.GetAllSpawnPoints().Select(p => p.Position).ToList();
        }

        private void CharactersStorageOnAddPlayer(IPlayer player)
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.RemoveRandomBot();
            }
        }

        private void CharactersStorageOnRemovePlayer(IPlayer player)
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                _botManager.CreateSpawnSurvivalBot();
            }
        }

        private void LangingComplete()
        {
            // After this unsubscription, players who join or leave no longer cause bots to be
            // removed or created.
            _charactersStorage.OnAddPlayer -= CharactersStorageOnAddPlayer;
            _charactersStorage.OnRemovePlayer -= CharactersStorageOnRemovePlayer;

            _botsForAirdrop = new List<IBot>();
            foreach (var bot in _botManager.GetBots())
            {
                _botsForAirdrop.Add(bot);
                bot.ControllersContainer.AvatarController.SetVisible(false);
                // Only the client that owns the bot removes it after ExitBotDealy seconds and
                // spawns its inventory as a single drop item 1.15 units above its position; an
                // empty inventory drops nothing.
                bot.OnDie += () =>
                {
                    if (bot.IsLocal)
                    {
                        _unityAPI.StartCoroutineDelegate(ExitBotDelay(bot, ExitBotDealy));

                        if (bot.Inventory.ItemsCount != 0)
                        {
                            var itemsData = bot.Inventory.GetAllIInventoryItemData();
                            var position = new Vector3(bot.Position.x, bot.Position.y + BackpackDropItemYOffset, bot.Position.z);
                            CreateDropItem(itemsData, position);
                        }
                    }
                };
            }
        }

        private IEnumerator ExitBotDelay(IBot bot, float delay)
        {
            yield return new WaitForSeconds(delay);
            _botManager.RemoveBot(bot.Id);
        }

        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            // Items are serialized and joined with '#', so three items become one string such as
            // a#b#c, which is spawned locally and then sent through the drop item sync manager.
            var data = string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            var item = _dropItemSpawner.CreateAndSpawnDropItem(position, data);
            _dropItemSyncManager.SendCreateItem(item);
        }

        public void StartFlight(IAirplaneController airplane)
        {
            _airplane = airplane;
            _airplane.OnJumpArea += AirplaneOnJumpArea;
        }

        /// <summary>
        /// Entering the jump area starts drop attempts after a 0.75 second wait. Leaving it sends
        /// each local bot still queued to the jump point with no target point or steering, empties
        /// the queue and unsubscribes, so the leave branch runs only once.
        /// </summary>
        private void AirplaneOnJumpArea(bool inJumpArea)
        {
            _airdropProcess = inJumpArea;
            _counterTime = AirdropTimerSucess;

            if (!inJumpArea)
            {
                foreach (var bot in _botsForAirdrop)
                {
                    if (bot.IsLocal)
                    {
                        bot.AiModel.RaiseOnAirdrop(_airplane.GetJumpPoint().Position);
                    }
                }
                _botsForAirdrop.Clear();

                _airplane.OnJumpArea -= AirplaneOnJumpArea;
            }
        }

        private bool AirdropProcess()
        {
            // Non-local bots stay queued and are skipped; when no local bot remains, the drop
            // process stops.
            var botForAirdrop = _botsForAirdrop.FirstOrDefault(x => x.IsLocal);
            if (botForAirdrop == null)
            {
                _airdropProcess = false;
                return false;
            }

            var index = GetAvailableAirdrop(_airplane.Position);
            // There is no reachable point yet; the bot stays queued and CustomUpdate retries after
            // AirdropTimerFail.
            if (index < 0)
            {
                return false;
            }

            AirdropBot(botForAirdrop, _airplane.GetJumpPoint().Position, _pointsForAirdrop[index]);
            _botsForAirdrop.Remove(botForAirdrop);
            _pointsForAirdrop.RemoveAt(index);

            return true;
        }

        private void AirdropBot(IBot bot, Vector3 start, Vector3 finish)
        {
            if (_airdropList == null)
            {
                _airdropList = new List<AirdropBotData>();
            }
            bot.AiModel.RaiseOnAirdrop(start);
            _airdropList.Add(new AirdropBotData(bot, start, finish));
        }

        /// <summary>
        /// Among points within 40 units horizontally whose straight line from the airplane hits no
        /// collider, picks the farthest one, or returns -1 if none qualifies. For example, clear
        /// points at 30 and 35 units give squared distances 900 and 1225, so the 35-unit point
        /// wins; a point at 45 units (2025) is out of range.
        /// </summary>
        private int GetAvailableAirdrop(Vector3 currentPosition)
        {
            var currentIndexV = -1;
            var currentMaxSqrDist = -1f;
            for (var i = 0; i < _pointsForAirdrop.Count; i++)
            {
                var sqrDist = GetSqrMagnitudeXZ(_pointsForAirdrop[i], currentPosition);
                if (sqrDist <= SqrDistanceToPointForAirdrop)
                {
                    var direction = _pointsForAirdrop[i] - currentPosition;
                    var raycastFoundTerrain = Physics.Raycast(currentPosition, direction, direction.magnitude);
                    if (!raycastFoundTerrain && sqrDist > currentMaxSqrDist)
                    {
                        currentMaxSqrDist = sqrDist;
                        currentIndexV = i;
                    }
                }
            }
            return currentIndexV;
        }

        private float GetSqrMagnitudeXZ(Vector3 a, Vector3 b)
        {
            // Height is ignored, so the airplane's altitude does not count toward the range.
            return ((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_airdropProcess)
            {
                // The countdown drops each frame; after a success the next attempt comes 0.75
                // seconds later, after a failure 0.1 seconds later.
                if ((_counterTime -= deltaTime) < 0)
                {
                    var result = AirdropProcess();
                    _counterTime = result ? AirdropTimerSucess : AirdropTimerFail;
                }
            }

            if (_airdropList != null)
            {
                AirdropToPosition();
                if (_airdropList.Count == 0)
                {
                    _airdropList = null;
                }
            }
        }

        private void AirdropToPosition()
        {
            _airdropList.RemoveAll(x => x.TouchedGround);

            foreach (var item in _airdropList)
            {
                var velocity = item.Bot.Model.Velocity;
                velocity.y = VelocityDown;

                // Horizontal speed is the vertical speed scaled by the horizontal gap over the
                // height difference, so the bot covers the gap while it falls. Example: start (0,
                // 100, 0) and finish (30, 0, 40) give deltaHeight 100, vx = -9.5 * -30 / 100 =
                // 2.85 and vz = 3.8; at these speeds the bot moves 30 and 40 in the same roughly
                // 10.5 seconds it takes to drop 100.
                var deltaHeight = item.Start.y - item.Finish.y;

                velocity.x = velocity.y * (item.Start.x - item.Finish.x) / deltaHeight;
                velocity.z = velocity.y * (item.Start.z - item.Finish.z) / deltaHeight;

                item.Bot.ControllersContainer.AvatarController.SetVelocity(velocity);
            }
        }

        private class AirdropBotData
        {
            public IBot Bot;
            public Vector3 Finish;
            public Vector3 Start;
            public bool TouchedGround;

            public AirdropBotData(IBot bot, Vector3 start, Vector3 finish)
            {
                Bot = bot;
                Finish = finish;
                Start = start;
                Bot.ControllersContainer.AvatarHittingController.OnTouchGround += () => TouchedGround = true;
            }
        }
    }
}
