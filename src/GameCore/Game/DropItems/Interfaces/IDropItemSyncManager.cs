/*
 * Initializes drop item syncing and sends the creation of a drop item; disposable.
 */
using System;
using GameCore.Game.DropItems.Items.Interfaces;

namespace GameCore.Game.DropItems.Interfaces
{
    public interface IDropItemSyncManager : IDisposable
    {
        void Initialize();
        void SendCreateItem(IDropItem dropItem);
    
    }
}
