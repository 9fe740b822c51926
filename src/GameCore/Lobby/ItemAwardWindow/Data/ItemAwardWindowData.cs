/*
 * Payload of the Show event: the sprite, texts and content type that the award window view
 * displays. Its setters are internal to this assembly.
 */
using GameCore.Lobby.ItemAwardWindow.Enums;
using UnityEngine;

namespace GameCore.Lobby.ItemAwardWindow.Data
{
    public class ItemAwardWindowData
    {

        public Sprite Sprite { get; internal set; }

        public string Title { get; internal set; }

        public string ButtonText { get; internal set; }

        public string Caption { get; internal set; }

        public EItemAwardContentType ContentType { get; internal set; }
    }
}
