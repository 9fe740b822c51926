/*
 * Hooks tab switching in the tab menu so that opening a tab refreshes its data. The bot manager
 * tab recounts bots, and the players table tab rebuilds the table.
 */
using GameCore.Game.Characters.Bots.BotManagerUi.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.PlayersTable.Interfaces;
using GameCore.Game.TabMenu.Interfaces;
using UnityEngine;

namespace GameCore.Game.EntitiesBuilders.Builders
{
	public class TabMenuBuilder : ITabMenuBuilder
	{
		private readonly ITabMenuController _tabMenuController;
		private readonly IBotManagerUi _botManagerUi;
		private readonly IPlayersTableController _playersTable;
		
		public TabMenuBuilder(ITabMenuController tabMenuController, IBotManagerUi botManagerUi, IPlayersTableController playersTable)
		{
			_tabMenuController = tabMenuController;
			_botManagerUi = botManagerUi;
			_playersTable = playersTable;
		}
		
		public void Build()
		{
			_tabMenuController.SubscribeOnChangeTab(windowType =>
			{
				// The data is refreshed each time the tab is selected rather than kept current in
				// the background. Tab types not matched below do nothing.
				if (windowType == EGameTabType.BotManagerUiTab)
				{
					_botManagerUi.UpdateNumberOfBots();
					return;
				}
				
				if (windowType == EGameTabType.PlayersTableTab)
				{
					_playersTable.UpdatePlayersTable();
					return;
				}
			});
		}
	}
}
