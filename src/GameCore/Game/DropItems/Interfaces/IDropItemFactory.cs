/*
 * Creates drop items: a start item with or without a position and value, and a character item at a
 * position.
 */
using GameCore.Game.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Interfaces
{
    public interface IDropItemFactory
    {
        IDropItem CreateDropStartItem();
        IDropItem CreateDropStartItem(Vector3 position, string value);
        IDropItem CreateDropCharacterItem(Vector3 position, string value);
    }
}
