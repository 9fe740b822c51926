/*
 * Holds references to the game scene's views, spawn point providers and helper transforms as
 * public fields that Unity serializes and that are assigned in the inspector. Nothing in the class
 * fills or checks them, so an unassigned field stays null and fails only when code that reads it
 * uses it. It has no behaviour of its own; it only gathers the scene objects in one place for
 * lookup.
 */
using GameCore.Game.Characters.AidKits.Views;
using GameCore.Game.Characters.Bots.BotManagerUi.Views;
using GameCore.Game.Characters.Decals.Views;
using GameCore.Game.Characters.Player.HittingScreenDrawable.Views;
using GameCore.Game.Characters.Player.PlayerInfo;
using GameCore.Game.DamageIndicator.View;
using GameCore.Game.DeathArea.Views;
using GameCore.Game.GameEventsInfo.Views;
using GameCore.Game.GameRound.Views;
using GameCore.Game.GameSceneLogic.Views;
using GameCore.Game.HudController.Views;
using GameCore.Game.InputController.Views;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.InventoryWindow.Views;
using GameCore.Game.KillCamera.View;
using GameCore.Game.Map.Radar.View;
using GameCore.Game.Map.FullScreen.Views;
using GameCore.Game.PlayersTable.Views;
using GameCore.Game.SpawnPoints.Views;
using General.MessageBox.Views;
using General.ScreenFade.Views;
using General.SettingsWindow.Views;
using GameCore.Game.TabMenu.Views;
using GameCore.Game.BattleResults.Views;
using UnityEngine;

namespace GameCore.Infrastructures.MonoBehaviorStorages
{
    public class GameMonoBehaviorStorage : MonoBehaviour
    {
        public InputControllerView InputControllerView;
        public GameSceneLogicView GameSceneLogicView;
        public PlayerInfoView PlayerInfoView;
        public PlayersTableControllerView PlayersTableControllerView;
        public DecalControllerView DecalControllerView;
        public GameEventsInfoView GameEventsInfoView;
        public ScreenFadeView ScreenFadeView;
        public HudControllerView HudControllerView;
        public HittingScreenControllerView HittingScreenControllerView;
        public MessageBoxControllerView MessageBoxControllerView;
        /// <summary>
        /// Field names differ from their types here: GameRoundTimerView is a GameRoundView and
        /// GameRoundLandingAreaTimerView is a GameRoundLandingAreaView.
        /// </summary>
        public GameRoundView GameRoundTimerView;
        public GameRoundLandingAreaView GameRoundLandingAreaTimerView;
        public BotManagerUiView BotManagerUiView;
        public TabMenuControllerView TabMenuControllerView;
        public BattleResultsView BattleResultsView;
        public BattleResultsPersonView BattleResultsPersonView;
        public InventoryWindowView InventoryWindowView;
        public TakeBackpackWindowView TakeBackpackWindowView;
        /// <summary>
        /// Six spawn point provider views, one field per provider type, each needing its own scene
        /// reference.
        /// </summary>
        public SpawnPointProviderPlayerView SpawnPointProviderPlayerView;
        public SpawnPointProviderLandingAreaView SpawnPointProviderLandingAreaView;
        public SpawnPointProviderDropItemView SpawnPointProviderDropItemView;
        public SpawnPointProviderAirplaneView SpawnPointProviderAirplaneView;
        public SpawnPointProviderPolygonView SpawnPointProviderPolygonView;
        public SpawnPointProviderWalkingCameraView SpawnPointProviderWalkingCameraView;
        /// <summary>
        /// Plain Transforms with no view type, so the inspector accepts any scene object for them.
        /// </summary>
        public Transform MapPointNorthEast;
        public Transform MapPointSouthWest;
        public DeathAreaView DeathAreaView;
        public RadarView RadarView;
        public FullScreenMapView FullScreenMapView;
        public KillCameraView KillCameraView;
        public DamageIndicatorView DamageIndicatorView;
        /// <summary>
        /// Only the general and controls settings views are kept here, while the lobby storage also
        /// holds language and server settings views.
        /// </summary>
        public SettingsGeneralView SettingsGeneralView;
        public SettingsControlsView SettingsControlsView;
        public AidKitsView AidKitsView;
        /// <summary>
        /// Another bare Transform that accepts any scene object.
        /// </summary>
        public Transform WeaponSelectorParent;
    }
}
