/*
 * Controls leaving a game scene. The exit button, through the binder, opens a translated
 * confirmation box, and confirming records a battle-finish analytics event and then exits. Exiting
 * unlocks the cursor, locks input and fires OnExit, which the scene builder uses for teardown.
 * Quitting the application records the same event with a different reason, without running the
 * exit steps.
 */
using System;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.MessageBox.Interfaces;
using GameCore.Game.BattlePerfomace.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.GameSceneLogic.Enums;
using GameCore.Game.GameSceneLogic.Interfaces;
using GameCore.Game.InputController.Interfaces;
using MVC.Interfaces;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameSceneLogic.Controllers
{
	public class GameSceneLogic : IGameSceneLogic
	{
		public event Action OnExit;
		
		private readonly IMessageBox _messageBox;
		private readonly IInputController _inputController;
		private readonly IGameRoundController _gameRoundController;
		private readonly ICharactersStorage _charactersStorage;
		private readonly IBattlePerfomanceController _battlePerfomanceController;
		private readonly ITranslator _translator;
		private readonly IAnalyticsEvents _analyticsEvents;
			
		public GameSceneLogic(IMessageBox messageBox, IInputController inputController, IGameRoundController gameRoundController,
			ITranslator translator, ICharactersStorage charactersStorage, IBattlePerfomanceController battlePerfomanceController,
			IAnalyticsEvents analyticsEvents)
		{
			_messageBox = messageBox;
			_inputController = inputController;
			_gameRoundController = gameRoundController;
			_charactersStorage = charactersStorage;
			_battlePerfomanceController = battlePerfomanceController;
			_translator = translator;
			_analyticsEvents = analyticsEvents;
			// The cursor is locked as soon as this object is constructed; ExitGame unlocks it.
			_inputController.SetCursorLockState(true);
		}
		
		public void BinderInitialize(IBinder<EGameSceneLogicUnit> binder)
		{
			binder.AddListenerObject(EGameSceneLogicUnit.ExitButtonPress, o => RequestExitGame());
		}

		public void RequestExitGame()
		{
			// Cancelling does nothing; only a true response sends analytics and exits.
			_messageBox.ShowRequestMessage(_translator.Get("WARNING"),_translator.Get("QUESTION_LEAVE_ROOM"),
				leaveResponse =>
				{
					if(leaveResponse)
					{
						SendAnalyticsBattleFinish(EBattleFinishReason.Leave);
						ExitGame();
					}
				}, _translator.Get("OK"), _translator.Get("CANCEL"));
		}

		public void ExitGame()
		{
			_inputController.SetCursorLockState(false);
			_inputController.SetInputLockState(true);
			// Handlers are cleared after one invocation, so a second ExitGame call only reapplies
			// the cursor and input locks.
			OnExit?.Invoke();
			OnExit = null;
		}

		public void OnApplicationQuit()
		{
			SendAnalyticsBattleFinish(EBattleFinishReason.CloseGame);
		}

		/// <summary>
		/// Kills default to 0 when the local character is not an IPlayer, and time passed is
		/// rounded to whole seconds, so 93.6 gives 94. GetCurrentGameMode throws if no game mode
		/// was set, so SetGameMode must have been called before this runs.
		/// </summary>
		private void SendAnalyticsBattleFinish(EBattleFinishReason reason)
		{
			IPlayer player = _charactersStorage.GetLocalCharacter() as IPlayer;
			int kills = player?.StatisticContainer.Kills ?? 0;
			_analyticsEvents.SendEventBattleFinish(Mathf.RoundToInt(_gameRoundController.TimePassed), 
				reason, kills, EBattleFinishPlayerResult.NoResult, 0, 0, 
				_battlePerfomanceController.GetAverageFps(), _battlePerfomanceController.GetMinFps(), 
				_battlePerfomanceController.GetAveragePing(), _battlePerfomanceController.GetMaxPing(), 
				_gameRoundController.GetCurrentGameMode());
		}
	}
}
