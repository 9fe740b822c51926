/*
 * Shows and hides the scoreboard panel, parents the row objects sent by the controller under its
 * content, and displays the player count. It also sends the open button and both close buttons
 * back through the binder as button-pressed events.
 */
using GameCore.Game.PlayersTable.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.PlayersTable.Views
{
    public class PlayersTableControllerView : MonoBehaviour, IView<EPlayersTableLogicUnit> {
        
        [SerializeField] private GameObject _playersTable;
        [SerializeField] private GameObject _playersTableContent;
        [SerializeField] private Button _closePlayersTableButton;
        [SerializeField] private Button _closeTableBackgroundButton;
        [SerializeField] private Button _openPlayersTableButton;
        [SerializeField] private Text _numberOfPlayersText;

        private IBinder<EPlayersTableLogicUnit> _binder;

        public void BinderInitialize(IBinder<EPlayersTableLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EPlayersTableLogicUnit.Show, ShowPlayersInfoTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.AddInfo, AddPlayerInfoToTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.Hide, HidePlayersInfoTable);
            _binder.AddListenerObject(EPlayersTableLogicUnit.SetNumberOfPlayers, SetNumberOfPlayers);

            // The close button and the background button send the same event, so either one closes
            // the table.
            _openPlayersTableButton.onClick.AddListener(() => _binder.InvokeEvent(EPlayersTableLogicUnit.OpenButtonPressed, null));
            _closePlayersTableButton.onClick.AddListener(() => _binder.InvokeEvent(EPlayersTableLogicUnit.CloseButtonPressed, null));
            _closeTableBackgroundButton.onClick.AddListener(() => _binder.InvokeEvent(EPlayersTableLogicUnit.CloseButtonPressed, null));
        }

        private void ShowPlayersInfoTable(object someObject)
        {
            _playersTable.SetActive(true);
        }

        private void HidePlayersInfoTable(object someObject)
        {
            _playersTable.SetActive(false);
        }

        private void AddPlayerInfoToTable(object someObject) {
            // The AddInfo payload is the row's GameObject, not the row view.
            var gameObject = (GameObject) someObject;
            gameObject.transform.SetParent(_playersTableContent.transform);
            // Resets the scale after reparenting, because SetParent keeps world scale by default.
            gameObject.transform.localScale = Vector3.one;
        }
        
        private void SetNumberOfPlayers(object someObject) 
        {
            // The payload is the boxed int count sent by the controller.
            string number = ((int) someObject).ToString();
            _numberOfPlayersText.text = string.Format($"Number of players: {number}");
        }

        public void OnDestroy()
        {
            // There is nothing to dispose if the view is destroyed before it was bound.
            if(_binder == null)
            {
                return;
            }

            _binder.Dispose();
        }
    }
}
