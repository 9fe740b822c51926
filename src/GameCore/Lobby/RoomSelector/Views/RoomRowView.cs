/*
 * Shows one room's name, map, capacity and "count/max" players in a list row, and routes its join
 * button to a callback with that room's id.
 */
using System;
using Network.Interfaces.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.RoomSelector.Views
{
    public class RoomRowView : MonoBehaviour
    {
        [SerializeField] private Text _roomNameText;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _maxPlayersText;
        [SerializeField] private Text _playerCountText;
        [SerializeField] private Button _joinButton;

        public void SetData(INetworkRoomInfo roomInfo, Action<string> joinAction)
        {
            _roomNameText.text = roomInfo.RoomName;
            _mapNameText.text = roomInfo.MapName;
            _maxPlayersText.text = roomInfo.MaxPlayers.ToString();
            _playerCountText.text = $"{roomInfo.CountPlayers}/{roomInfo.MaxPlayers}";
            // Old listeners are cleared first so a row rebound on each refresh, or reused from a
            // pool, fires only the latest callback with the latest room's id.
            _joinButton.onClick.RemoveAllListeners();
            _joinButton.onClick.AddListener(() => joinAction?.Invoke(roomInfo.Id));
        }

        public void JoinButtonSetState(bool state)
        {
            _joinButton.interactable = state;
        }
    }
}
