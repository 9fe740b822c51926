/*
 * Holds serialized references to the lobby scene's windows and views, assigned in the inspector.
 * It has no behaviour, and an unassigned field stays null until code reading it fails.
 */
using GameCore.Lobby.ItemAwardWindow.Views;
using GameCore.Lobby.Shop.Skins.Views;
using GameCore.Lobby.CurrencyShop.Views;
using GameCore.Lobby.LobbyWindows.Views;
using GameCore.Lobby.MainMenu.Views;
using GameCore.Lobby.PlayerInfo.Views;
using GameCore.Lobby.RoomCreator.Views;
using GameCore.Lobby.RoomSelector.Views;
using GameCore.Lobby.SelectMode.Views;
using GameCore.Lobby.Shop.Bank.Views;
using General.MessageBox.Views;
using General.SettingsWindow.Views;
using UnityEngine;
using GameCore.Lobby.PurchaseInProgress.Views;
using GameCore.Lobby.MapSelector.Views;
using GameCore.Lobby.LobbyAvatarInputController.Views;
using General.DailyTasks.Lobby.Views;

namespace GameCore.Infrastructures.MonoBehaviorStorages
{
    public class LobbyMonoBehaviourStorage : MonoBehaviour
    {
        public RoomSelectorControllerView RoomSelectorControllerView;
        public RoomCreatorControllerView RoomCreatorControllerView;
        /// <summary>
        /// MessageBoxControllerView and the settings views reuse the same General types as the game
        /// scene storage.
        /// </summary>
        public MessageBoxControllerView MessageBoxControllerView;
        public MapSelectorControllerView MapSelectorControllerView;
        public MainMenuView MainMenuView;
        /// <summary>
        /// Four settings views, against two in the game scene storage: language and server settings
        /// exist only here.
        /// </summary>
        public SettingsGeneralView SettingsGeneralView;
        public SettingsLanguageView SettingsLanguageView;
        public SettingsServerView SettingsServerView;
        public SettingsControlsView SettingsControlsView;
        public LobbyPlayerInfoView LobbyPlayerInfoView;
        public DrawBalanceView DrawBalanceView;
        public LobbyWindowsView LobbyWindowsView;
        public ShopBankView ShopBankView;
        public ShopSkinsView ShopSkinsView;
        public ItemAwardWindowView ItemAwardWindowView;
        public SelectModeView SelectModeView;
        public PurchaseInProgressView PurchaseInProgressView;
        public LobbyAvatarInputView LobbyAvatarInputView;
        /// <summary>
        /// The daily tasks window and its skip message come from General.DailyTasks rather than
        /// GameCore.Lobby.
        /// </summary>
        public DailyTasksWindowView DailyTasksWindowView;
        public DailyTaskSkipMessageView DailyTaskSkipMessageView;
    }
}
