/*
 * Runs the server region page of the lobby. It spawns one pooled row per region and refreshes each
 * row's ping on a fixed interval. When a region is chosen, it asks the player to confirm, then
 * saves the preferred region, disconnects and loads the login scene. Rows are kept in a dictionary
 * keyed by region so that asynchronous ping results reach the right row. BinderInitialize must
 * come before InitializeRegions, which attaches rows through the binder, and InitializeRegions
 * must come before CustomUpdate starts pinging, since each ping request uses the stored region
 * array.
 */
using System.Collections.Generic;
using General.AudioController.Interfaces;
using General.Interfaces;
using General.MessageBox.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using General.SettingsWindow.Views;
using General.SceneNavigation.Interfaces;
using General.WindowFSM.Interfaces;
using GameCore.Enums;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Shared;
using MVC.Interfaces;
using Network.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace General.SettingsWindow.Controllers
{
    public class SettingsServerController : ISettingsServerController
    {
        private const string RegionRowName = "RegionRow";
        private const string ClickSound = "click";
        
        /// <summary>
        /// seconds.
        /// </summary>
        private const float UpdatePingTimeout = 3f;
        
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly SharedData _sharedData;
        private readonly IMessageBox _messageBox;
        private readonly IPoolWrapper _poolWrapper;
        private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
        private readonly INetworkConnector _networkConnector;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private readonly IAudioController _audioController;
        private readonly ITranslator _translator;

        /// <summary>
        /// Maps each region to its row so that ping results, which arrive keyed by region, update
        /// the matching view.
        /// </summary>
        private readonly IDictionary<CloudRegionCode, SelectRegionRowView> _regionRowViews;

        private IBinder<ESettingsServerLogicUnit> _binder;
        
        private CloudRegionCode[] _regions;
        /// <summary>
        /// Counts down in seconds; it starts at 0, so the first CustomUpdate call requests pings at
        /// once.
        /// </summary>
        private float _updatePingTimer;

        public SettingsServerController(
            IWindowFSM<ELobbyWindowType> windowFsm,
            SharedData sharedData,
            ITranslator translator,
            IMessageBox messageBox,
            IPoolWrapper poolWrapper,
            INetworkPingProvider<CloudRegionCode> networkPingProvider,
            INetworkConnector networkConnector,
            ISceneNavigation<ESceneType> sceneNavigation,
            IAudioController audioController)
        {
            _windowFsm = windowFsm;
            _sharedData = sharedData;
            _messageBox = messageBox;
            _poolWrapper = poolWrapper;
            _networkPingProvider = networkPingProvider;
            _networkConnector = networkConnector;
            _sceneNavigation = sceneNavigation;
            _audioController = audioController;
            _translator = translator;

            _regionRowViews = new Dictionary<CloudRegionCode, SelectRegionRowView>();
        }

        public void BinderInitialize(IBinder<ESettingsServerLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsServerLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsServerLogicUnit.SelectRegion, SelectRegion);
        }
        
        public void InitializeRegions(CloudRegionCode[] regions)
        {
            _regions = regions;
            
            foreach (var region in regions)
            {
                var row = CreateRegionRow();
                // The row for the currently preferred region is made non-clickable so it cannot be
                // chosen again. A ping of 0 puts each row in its waiting state until the first
                // result arrives.
                row.SetInteractable(region != _sharedData.PreferredRegion);
                row.SetRegion(region);
                row.SetPing(0);
                _binder.InvokeEvent(ESettingsServerLogicUnit.AttachRegionRow, row);
                _regionRowViews[region] = row;
            }
        }

        private SelectRegionRowView CreateRegionRow()
        {
            GameObject gameObject = _poolWrapper.Spawn(
                RegionRowName,
                Vector3.zero,
                Quaternion.identity);
            // Relies on the pooled prefab registered under RegionRowName carrying a
            // SelectRegionRowView component.
            SelectRegionRowView row = gameObject.GetComponent<SelectRegionRowView>();
            return row;
        }
        
        private void SelectRegion(object someObject)
        {
            CloudRegionCode region = (CloudRegionCode) someObject;
            
            // The state machine is moved to the main menu before the confirmation box appears, and
            // the callback moves it back to this page whether the player confirms or cancels.
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
            _audioController.PlayOneSound(ClickSound);
            _messageBox.ShowRequestMessage(
                _translator.Get("CHANGE_REGION"),
                string.Format(
                    _translator.Get("CHANGE_REGION_MSG"),
                    region.ToString().ToUpper()),
                result =>
                {
                    if (result)
                    {
                        _sharedData.PreferredRegion = region;
                        _sharedData.Save();
                        // On confirm the new region is saved first, then the current connection is
                        // dropped and the login scene is loaded.
                        _networkConnector.Disconnect();
                        _sceneNavigation.LoadScene(ESceneType.Login);
                    }
                    _windowFsm.Advance(ELobbyWindowType.SettingsServer);
                },
                _translator.Get("OK"),
                _translator.Get("CANCEL"));
        }
        
        public void CustomUpdate(float deltaTime)
        {
            _updatePingTimer -= deltaTime;
            if (_updatePingTimer <= 0f)
            {
                // The timer is reset to the full interval rather than having the overshoot added
                // back. With 0.016-second frames, a request therefore goes out every 188 frames,
                // since 188 × 0.016 = 3.008 is the first total to reach 3.
                _updatePingTimer = UpdatePingTimeout;
                UpdatePings();
            }
        }

        private void UpdatePings()
        {
            // The same three-second value is also passed to the provider along with the regions. A
            // null result sets every row to -1, the row's unknown state; otherwise only the
            // regions present in the result are updated.
            _networkPingProvider.GetPings(_regions, regionPings =>
            {
                if (regionPings != null)
                {
                    foreach (var regionPing in regionPings)
                    {
                        _regionRowViews[regionPing.Key].SetPing(regionPing.Value);
                    }
                }
                else
                {
                    foreach (var regionRow in _regionRowViews)
                    {
                        regionRow.Value.SetPing(-1);
                    }
                }
            }, UpdatePingTimeout);
        }

        private void OpenButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsServer);
        }
        
        private void BackButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.SettingsGeneral);
        }

        private void CloseButtonPressed(object someObject)
        {
            _audioController.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }
        
        public void Show()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsServerLogicUnit.Close, null);
        }
    }
}
