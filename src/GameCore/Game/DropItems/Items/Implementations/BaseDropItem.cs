/*
 * Shared base for drop items: it holds type, position and the Value string, and links each item to
 * its view through a binder and to the mediator. BinderInitialize must run before SetPosition,
 * Build or Destroy, and Build must run before Destroy, because these use the binder and mediator
 * fields. Destroy unregisters the item, notifies listeners, tells the view, then clears all event
 * subscribers.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Items.Implementations
{
    public abstract class BaseDropItem : IDropItem
    {
        public event Action<IDropItem> OnItemChange;
        public event Action OnItemDestroy;

        protected IBinder<EDropItemLogicUnit> _binder;
        protected IDropItemMediator _dropItemMediator;

        private Sprite _icon;


        protected BaseDropItem(EDropItemType itemType)
        {
            ItemType = itemType;
        }


        public EDropItemType ItemType { get; }
        public Vector3 Position { get; protected set; }
        public abstract int Count { get; }
        public string Value { get; protected set; }

        public abstract void Take(ICharacter character, IInventoryItemData inventoryItemData);

        public abstract IEnumerable<IInventoryItemData> GetItems();

        public abstract void AddInnerItem(IInventoryItemData inventoryItemData);
        public abstract void RemoveInnerItem(IInventoryItemData inventoryItemData);

        /// <summary>
        /// Lets subclasses raise OnItemChange, which they do after changing their contents.
        /// </summary>
        protected void RaiseOnItemChange(IDropItem dropItem)
        {
            OnItemChange?.Invoke(dropItem);
        }

        public virtual void BinderInitialize(IBinder<EDropItemLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetPosition(Vector3 position)
        {
            Position = position;
            _binder.InvokeEvent(EDropItemLogicUnit.SetPosition, position);
        }

        public void SetIcon(Sprite icon)
        {
            _icon = icon;
        }

        public void Build(IDropItemMediator dropItemMediator)
        {
            // Hands this item to the view before registering, so the view's DropItem is set by the
            // time the mediator knows the item.
            _binder.InvokeEvent(EDropItemLogicUnit.SetDropItemToView, this);

            _dropItemMediator = dropItemMediator;
            _dropItemMediator.Register(this);
        }

        public void Destroy()
        {
            _dropItemMediator.UnRegister(this);
            OnItemDestroy?.Invoke();
            _binder.InvokeEvent(EDropItemLogicUnit.Destroy, null);

            // Dispose runs last so OnItemDestroy subscribers are notified before the events are
            // cleared.
            Dispose();
        }

        public void Dispose()
        {
            OnItemChange = null;
            OnItemDestroy = null;
        }
    }
}
