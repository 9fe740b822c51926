/*
 * Keeps a scoreboard in sync with the character storage. Every add or remove, and each Show,
 * re-sorts all characters and resizes a list of pooled row views to match before filling them in.
 * The controller subscribes to the storage in its constructor, so the table refreshes even while
 * hidden, and Dispose removes those subscriptions. Row updates use the binder, so BinderInitialize
 * has to run before the first storage event. Open and close button presses only advance the window
 * state machine, while Show and Close do the actual showing and hiding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.PlayersTable.Enums;
using GameCore.Game.PlayersTable.Interfaces;
using GameCore.Game.Pool.Interfaces;
using General.WindowController.Interfaces;
using General.WindowFSM.Interfaces;
using MVC.Interfaces;
using EGameWindowType = GameCore.Game.Enums.EGameWindowType;

namespace GameCore.Game.PlayersTable.Controllers
{
    public class PlayersTableController : IPlayersTableController, ILogic<EPlayersTableLogicUnit>, IDisposable, IWindow
    {
        private const string PlayersTableRowPrefabName = "PlayersTableRow";

        private readonly IPoolWrapper _poolWrapper;
        /// <summary>
        /// Reused row views; after each update they line up by index with the sorted character
        /// list.
        /// </summary>
        private readonly IList<PlayersTableRowView> _playersTableRowViews;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        private IBinder<EPlayersTableLogicUnit> _binder;
        /// <summary>
        /// Callback run after hiding; it is set through SetOnClose and may be null.
        /// </summary>
        private Action _onClose;

        public PlayersTableController(ICharactersStorage charactersStorage, IPoolWrapper poolWrapper,
            IWindowFSM<EGameWindowType> windowFsm)
        {
            _charactersStorage = charactersStorage;
            _poolWrapper = poolWrapper;

            _playersTableRowViews = new List<PlayersTableRowView>();

            _charactersStorage.OnAddCharacter += UpdatePlayersTable;
            _charactersStorage.OnRemoveCharacter += UpdatePlayersTable;

            _windowFsm = windowFsm;
        }

        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EPlayersTableLogicUnit.OpenButtonPressed, o => _windowFsm.Advance(EGameWindowType.PlayersTableWindow));
            _binder.AddListenerObject(EPlayersTableLogicUnit.CloseButtonPressed, o => _windowFsm.Advance(EGameWindowType.NothingWindow));
        }

        public void Show()
        {
            UpdatePlayersTable();
            _binder.InvokeEvent(EPlayersTableLogicUnit.Show, null);
        }

        public void SetOnClose(Action onClose)
        {
            _onClose = onClose;
        }

        /// <summary>
        /// Adapter that lets the parameterless refresh subscribe to storage events, which pass the
        /// changed character.
        /// </summary>
        private void UpdatePlayersTable(ICharacter character)
        {
            UpdatePlayersTable();
        }

        public void UpdatePlayersTable()
        {
            IEnumerable<ICharacter> characters = _charactersStorage.GetCharacters();

            // Ranks by most kills, then fewest deaths, then most assists; with
            // kills/deaths/assists of 5/2/1 and 5/1/0, the second player comes first.
            List<ICharacter> list = characters
                .OrderByDescending(c => c.StatisticContainer.Kills)
                .ThenBy(c => c.StatisticContainer.Deaths)
                .ThenByDescending(c => c.StatisticContainer.Assists)
                .ToList();

            if (list.Count > _playersTableRowViews.Count)
            {
                int countToSpawn = list.Count - _playersTableRowViews.Count;
                for (int i = 0; i < countToSpawn; i++)
                {
                    UnityEngine.GameObject go = _poolWrapper.Spawn(PlayersTableRowPrefabName, UnityEngine.Vector3.zero, null);
                    PlayersTableRowView view = go.GetComponent<PlayersTableRowView>();
                    _playersTableRowViews.Add(view);
                    // Each new row is announced so that the view parents it under the table
                    // content.
                    _binder.InvokeEvent(EPlayersTableLogicUnit.AddInfo, go);
                }
            }
            else if (list.Count < _playersTableRowViews.Count)
            {
                int countToDispawned = _playersTableRowViews.Count - list.Count;
                for (int i = 0; i < countToDispawned; i++)
                {
                    // Removes surplus rows from the front; every remaining row is rewritten below,
                    // so it does not matter which rows go.
                    _poolWrapper.Despawn(_playersTableRowViews[0].gameObject);
                    _playersTableRowViews.RemoveAt(0);
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                _playersTableRowViews[i].SetData(list[i].Nickname, list[i].StatisticContainer);
                // Yellow marks a local player that is not a bot; everyone else is grey.
                _playersTableRowViews[i].SetColor(
                    list[i].IsLocal && !list[i].IsBot ? UnityEngine.Color.yellow : UnityEngine.Color.gray);
            }

            _binder.InvokeEvent(EPlayersTableLogicUnit.SetNumberOfPlayers, list.Count);
        }

        public void Close()
        {
            _binder.InvokeEvent(EPlayersTableLogicUnit.Hide, null);
            // Uses a null-conditional call because no close callback may have been set.
            _onClose?.Invoke();
        }

        public void Dispose()
        {
            _charactersStorage.OnAddCharacter -= UpdatePlayersTable;
            _charactersStorage.OnRemoveCharacter -= UpdatePlayersTable;
        }
    }
}
