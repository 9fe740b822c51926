/*
 * Tears down the game scene on this client when it disconnects. Build stores the player and must
 * run before Diconnect, which uses it. Diconnect frees the cursor, locks input, hides the local
 * player's avatar, weapons and hands, detaches the camera, hides the HUD, removes bots and hides
 * the remaining remote characters. Unless the battle results screen is already open, it then
 * reports the battle finish with a disconnect reason. It also shows an error box whose OK button
 * loads the login scene.
 */
using GameCore.Enums;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.BattleResults.Interfaces;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.InputController.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.MessageBox.Interfaces;
using General.SceneNavigation.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.EntitiesBuilders.Builders
{
    public class DisconnectEventBuilder : IDisconnectEventBuilder
    {
        private readonly IInputController _inputController;
        private readonly IBotManager _botManager;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IBattleResultsController _battleResultsController;
        private readonly IBattlePerfomanceController _battlePerfomance;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly IGameRoundController _gameRoundController;
        private readonly IMessageBox _messageBox;
        private readonly ITranslator _translator;
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private readonly IHudController _hudController;

        private IPlayer _player;


        public DisconnectEventBuilder(IInputController inputController, IBotManager botManager, ICharactersStorage charactersStorage,
            IBattleResultsController battleResultsController, IBattlePerfomanceController battlePerfomanceController, IAnalyticsEvents analyticsEvents,
            IGameRoundController gameRoundController, IMessageBox messageBox, ITranslator translator, ISceneNavigation<ESceneType> sceneNavigation,
            IHudController hudController)
        {
            _inputController = inputController;
            _botManager = botManager;
            _charactersStorage = charactersStorage;
            _battleResultsController = battleResultsController;
            _battlePerfomance = battlePerfomanceController;
            _analyticsEvents = analyticsEvents;
            _gameRoundController = gameRoundController;
            _messageBox = messageBox;
            _translator = translator;
            _sceneNavigation = sceneNavigation;
            _hudController = hudController;
        }

        public void Build(IPlayer player)
        {
            _player = player;
        }

        public void Diconnect()
        {
            // The cursor is freed while game input stays locked, so the message box shown below
            // can be clicked but the character no longer responds.
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            _player.WeaponsContainer.SetWeaponsVisibleState(false);
            _player.WeaponsContainer.CurrentWeapon?.SetVisible(false);
            _player.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
            _player.AvatarsContainer.AvatarCameraController.SetCameraParent(null);
            _hudController.HideAllElements();
            _botManager.RemoveAllBots();

            // Bots were just removed by RemoveAllBots and the local player was hidden above
            // through its containers, so only remote players are hidden here.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                if (character.IsBot || character.IsLocal)
                {
                    continue;
                }

                character.Model.SetVisible(false);
                character.WeaponsContainer.CurrentWeapon?.SetVisible(false);
                character.WeaponsContainer.CurrentWeapon?.SetVisibleHands(false);
            }

            // When the results screen is open the method ends after hiding, with no analytics
            // event and no message box.
            if (!_battleResultsController.IsOpen)
            {
                // Elapsed time is rounded with Mathf.RoundToInt, e.g. 125.6 becomes 126. The
                // result is fixed to NoResult, and the two values after it are sent as 0.
                _analyticsEvents.SendEventBattleFinish(Mathf.RoundToInt(_gameRoundController.TimePassed), EBattleFinishReason.Disconnect, _player.StatisticContainer.Kills,
                    EBattleFinishPlayerResult.NoResult, 0, 0, _battlePerfomance.GetAverageFps(), _battlePerfomance.GetMinFps(),
                    _battlePerfomance.GetAveragePing(), _battlePerfomance.GetMaxPing(), _gameRoundController.GetCurrentGameMode());

                // Title, message and button text come from the translator; confirming loads the
                // Login scene asynchronously.
                _messageBox.ShowMessage(_translator.Get("ERROR"), _translator.Get("DICTONNECT_BY_CLIENT"),
                    () => _sceneNavigation.LoadSceneAsync(ESceneType.Login), _translator.Get("OK"));
            }
        }
    }
}
