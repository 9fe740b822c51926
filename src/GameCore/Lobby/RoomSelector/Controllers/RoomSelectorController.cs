/*
 * Keeps a list of open network rooms in sync with pooled row views. It refreshes when
 * `Initialization` runs, when the update button is pressed, and whenever the `deltaTime` passed to
 * `CustomUpdate` adds up to `TimerValue`. Each refresh pulls the rooms and drops closed ones. It
 * then despawns rows whose ids are gone, shows or hides the no-rooms message, and spawns or
 * rebinds one row per remaining room. `_roomStorage` and `_roomRowViews` are keyed by room id and
 * are added to and removed from together. `BinderInitialize` must run before any refresh, because
 * refreshes raise binder events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Enums;
using GameCore.Game.Enums;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.RoomSelector.Enums;
using GameCore.Lobby.RoomSelector.Interfaces;
using GameCore.Lobby.RoomSelector.Views;
using General.AudioController.Interfaces;
using General.SceneNavigation.Interfaces;
using General.StateController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using Network.Interfaces.Data;
using UnityEngine;

namespace GameCore.Lobby.RoomSelector.Controllers
{
    public class RoomSelectorController : IRoomSelectorController
    {
        private const string ClickSound = "click";
        private const string RoomRowPrefabName = "RoomRow";
        /// <summary>
        /// Countdown length in the same units as the `deltaTime` given to `CustomUpdate`; it is
        /// also the starting value, so the first timed refresh comes one full period after
        /// construction.
        /// </summary>
        private const float TimerValue = 2;
        
        private IBinder<ERoomSelectorLogicUnit> _binder;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ISceneNavigation<ESceneType> _sceneNavigaion;
        private readonly INetworkRoomsProvider _networkRoomsProvider;
        private readonly INetworkRoomJoiner _networkRoomJoiner;
        /// <summary>
        /// Both dictionaries use room id as the key and always hold the same key set, so a lookup
        /// in `_roomRowViews` is only made after `_roomStorage` confirms the key.
        /// </summary>
        private readonly IDictionary<string, INetworkRoomInfo> _roomStorage;
        private readonly IDictionary<string, RoomRowView> _roomRowViews;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IMapInfoDataProvider _mapInfoDataProvider;
        private readonly IAudioController _audioController;
        
        /// <summary>
        /// Counts down in `CustomUpdate` and is reset to `TimerValue` only when it reaches zero; a
        /// manual refresh leaves it unchanged.
        /// </summary>
        private float _timeToUpdate = TimerValue;

        public RoomSelectorController(IPoolWrapper poolWrapper,
            ISceneNavigation<ESceneType> sceneNavigaion,
            INetworkRoomsProvider networkRoomsProvider,
            INetworkRoomJoiner networkRoomJoiner,
            IStateController<ELobbyState> stateController,
            IWindowFSM<ELobbyWindowType> windowFsm,
            IMapInfoDataProvider mapInfoDataProvider,
            IAudioController audioController)
        {
            _roomStorage = new Dictionary<string, INetworkRoomInfo>();
            _roomRowViews = new Dictionary<string, RoomRowView>();
            _poolWrapper = poolWrapper;
            _sceneNavigaion = sceneNavigaion;
            _networkRoomsProvider = networkRoomsProvider;
            _networkRoomJoiner = networkRoomJoiner;
            _stateController = stateController;
            _windowFsm = windowFsm;
            _mapInfoDataProvider = mapInfoDataProvider;
            _audioController = audioController;
        }
        
        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;
            // A manual refresh plays the click and rebuilds the list at once, independent of the
            // timer.
            _binder.AddListenerObject(ERoomSelectorLogicUnit.UpdateButtonPressed, o =>
            {
                _audioController.PlayOneSound(ClickSound, 1f);
                UpdateRooms();
            });
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CreateButtonPressed, ShowNextWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseButtonPressed, CloseWindow);
            // On every lobby state change, the join button of each row currently shown is made
            // clickable only in `Normal`. `JoinInRoom` uses this to lock all rows while a join is
            // pending.
            _stateController.Subscribe(lobbyState =>
            {
                foreach (var kv in _roomRowViews)
                {
                    kv.Value.JoinButtonSetState(lobbyState == ELobbyState.Normal);
                }
            });
        }

        public void Initialization()
        {
            UpdateRooms();
        }
        
        public void UpdateRooms()
        {
            // Materialised once so the provider is queried a single time per refresh, even though
            // the result is scanned again for each existing row.
            var roomsInfo = _networkRoomsProvider.GetRooms().ToArray();
            var roomsInfoForShow = roomsInfo.Where(roomInfo => !roomInfo.RoomIsClosed).ToArray();

            // Find and delete hided rooms from Display
            var inactiveViewsKeys = _roomRowViews
                .Where(roomRowView => roomsInfoForShow.All(r => r.Id != roomRowView.Key))
                .Select(roomRowView => roomRowView.Key).ToList();
            // Keys are first collected into a list because `RemoveRoomView` removes entries from
            // `_roomRowViews`, which cannot happen while that dictionary is being enumerated.
            inactiveViewsKeys.ForEach(RemoveRoomView);

            // With zero open rooms the message is shown; for example, three rooms of which all are
            // closed still gives zero and shows it.
            _binder.InvokeEvent(roomsInfoForShow.Length == 0
                ? ERoomSelectorLogicUnit.NoRoomsFoundShow
                : ERoomSelectorLogicUnit.NoRoomsFoundHide);
            
            // Update info about rooms, create new view if it's needed
            foreach (var singleRoomInfo in roomsInfoForShow)
            {
                // `MapKey` must be the exact name of an `EMapType` member. Otherwise `Enum.Parse`
                // throws and the rooms after it are not updated in this pass, although stale rows
                // were already removed.
                var map = (EMapType) Enum.Parse(typeof(EMapType), singleRoomInfo.MapKey);
                // The display name is written onto the room info itself, so the row reads it
                // through `SetData` in the next step.
                singleRoomInfo.MapName = _mapInfoDataProvider.GetMapInfo(map).Name;
                CreateRoomView(singleRoomInfo);
            }
        }

        /// <summary>
        /// A new id spawns a row at the origin with no parent and raises `AttachRoom` so the view
        /// can place it under its list. Both dictionaries are filled only after that. A known id is
        /// rebound instead.
        /// </summary>
        private void CreateRoomView(INetworkRoomInfo roomInfo)
        {
            if (!_roomStorage.ContainsKey(roomInfo.Id))
            {
                var roomRow = _poolWrapper.Spawn(RoomRowPrefabName, Vector3.zero, null);

                var roomRowView = roomRow.GetComponent<RoomRowView>();
                roomRowView.SetData(roomInfo, JoinInRoom);
                _binder.InvokeEvent(ERoomSelectorLogicUnit.AttachRoom, roomRow);
                _roomStorage.Add(roomInfo.Id, roomInfo);
                _roomRowViews.Add(roomInfo.Id, roomRowView);
            }
            else
            {
                UpdateRoomView(roomInfo);
            }
        }
        
        private void UpdateRoomView(INetworkRoomInfo roomInfo)
        {
            if (_roomStorage.ContainsKey(roomInfo.Id))
            {
                _roomStorage[roomInfo.Id] = roomInfo;
                // `SetData` replaces the row's join listener, so rebinding on every refresh does
                // not stack join callbacks.
                _roomRowViews[roomInfo.Id].SetData(roomInfo, JoinInRoom);
            }
        }

        /// <summary>
        /// The lobby state is set to `Blocked` before the request and back to `Normal` in the
        /// callback whether or not the join succeeded. On success the game scene load is started
        /// first.
        /// </summary>
        public void JoinInRoom(string roomId)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _stateController.Advance(ELobbyState.Blocked);
            _networkRoomJoiner.JoinToRoom(roomId,
                result =>
                {
                    if (result)
                    {
                        _sceneNavigaion.LoadSceneAsync(ESceneType.Game);
                    }
                    
                    _stateController.Advance(ELobbyState.Normal);
                });
        }

        /// <summary>
        /// An unknown id is ignored; otherwise the row object goes back to the pool and both
        /// entries are dropped.
        /// </summary>
        public void RemoveRoomView(string roomId)
        {
            if (_roomStorage.ContainsKey(roomId))
            {
                _poolWrapper.Despawn(_roomRowViews[roomId].gameObject);
                _roomStorage.Remove(roomId);
                _roomRowViews.Remove(roomId);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Overshoot is discarded. For example, 1.9 then 0.3 gives -0.2, which refreshes and
            // resets to 2, not 1.8.
            _timeToUpdate -= deltaTime;
            if (_timeToUpdate <= 0f)
            {
                UpdateRooms();
                _timeToUpdate = TimerValue;
            }
        }

        public void Show()
        {
            _binder.InvokeEvent(ERoomSelectorLogicUnit.ShowWindow);
        }

        public void Close()
        {
            _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseWindow);
        }
        
        /// <summary>
        /// Both button handlers ignore the binder payload, play the click and move the window state
        /// machine to the named window.
        /// </summary>
        private void CloseWindow(object someObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }
        
        private void ShowNextWindow(object someObject)
        {
            _audioController.PlayOneSound(ClickSound, 1f);
            _windowFsm.Advance(ELobbyWindowType.RoomCreatorWindow);
        }
    }
}
