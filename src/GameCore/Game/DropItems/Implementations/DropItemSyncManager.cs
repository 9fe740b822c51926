/*
 * Keeps drop items consistent across networked clients through two channels. When the mediator
 * reports items created, the master client writes the whole item list into up to ten room
 * properties. Every other client rebuilds its missing items from those properties when they
 * change. Single changes (an item taken or created, or an inner item added or removed) travel as
 * network events sent to the other clients. Those events are routed by event id to handlers that
 * find the target item by its position. Initialize must be called once before use, and Dispose
 * detaches the mediator and network event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GameCore.Enums;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Implementations
{
    public class DropItemSyncManager : IDropItemSyncManager
    {
        private const int MaxItems = 100;
        /// <summary>
        /// Number of room properties the list is split across; Initialize subscribes to exactly
        /// this many names, "dropItems0" through "dropItems9".
        /// </summary>
        private const int PropertyPart = 10;
        private const string DropItemsPropertyName = "dropItems";

        private readonly IDropItemFactory _dropItemFactory;
        private readonly IDropItemMediator _dropItemMediator;
        private readonly INetworkProperties _roomProperties;
        private readonly INetworkEventSystem _networkEventSystem;
        /// <summary>
        /// Maps network event ids to their handlers; filled in Initialize and read by
        /// OnReciveNetworkEvent.
        /// </summary>
        private readonly IDictionary<byte, Action<IDictionary<byte, object>>> _eventHandlers;


        public DropItemSyncManager(IDropItemFactory dropItemFactory, IDropItemMediator dropItemMediator, INetworkProperties roomProperties,
            INetworkEventSystem networkEventSystem)
        {
            _dropItemFactory = dropItemFactory;
            _dropItemMediator = dropItemMediator;
            _roomProperties = roomProperties;
            _networkEventSystem = networkEventSystem;
            _eventHandlers = new Dictionary<byte, Action<IDictionary<byte, object>>>();
        }


        /// <summary>
        /// Wires mediator events to the senders, network events to the dispatcher, and each
        /// property name to the receiver. The handler map is filled with Dictionary.Add, so a
        /// second call would throw on the duplicate event ids.
        /// </summary>
        public void Initialize()
        {
            _dropItemMediator.OnItemsCreated += SendDropItemsToRoomProperties;
            _dropItemMediator.OnRemoveItem += SendTakeItem;
            _dropItemMediator.OnAddInnerItem += SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem += SendRemoveInnerItem;
            _networkEventSystem.OnReciveEvent += OnReciveNetworkEvent;

            for (int i = 0; i < PropertyPart; i++)
            {
                // The name is declared inside the loop so each lambda captures its own value
                // instead of one shared variable.
                var propertyPartName = DropItemsPropertyName + i;
                _roomProperties.SubscribeChangeProperty(propertyPartName, () => ReceiveDropItemsFromRoomProperties(propertyPartName));
            }

            _eventHandlers.Add(ENetworkEvents.TakeDropItem, OnTakeDropItem);
            _eventHandlers.Add(ENetworkEvents.CreateDropItem, OnCreateDropItem);
            _eventHandlers.Add(ENetworkEvents.AddInnerItem, OnAddInnerItem);
            _eventHandlers.Add(ENetworkEvents.RemoveInnerItem, OnRemoveInnerItem);
        }

        /// <summary>
        /// Other clients identify the taken item only by its position, so OnTakeDropItem on their
        /// side looks it up by the same Vector3.
        /// </summary>
        private void SendTakeItem(IDropItem dropItem)
        {
            var data = new Dictionary<byte, object>
            {
                { EDropItemSyncKeys.Position, dropItem.Position },
            };

            _networkEventSystem.RaiseEvent(ENetworkEvents.TakeDropItem, data, ETargetGroup.Others);
        }

        /// <summary>
        /// The inner item travels as its serialized string and is rebuilt with new
        /// InventoryItemData on receipt.
        /// </summary>
        private void SendAddInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            var data = new Dictionary<byte, object>
            {
                { EDropItemSyncKeys.Position, dropItem.Position },
                { EDropItemSyncKeys.InventoryItemData, itemData.Serialize() },
            };

            _networkEventSystem.RaiseEvent(ENetworkEvents.AddInnerItem, data, ETargetGroup.Others);
        }

        private void SendRemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            var data = new Dictionary<byte, object>
            {
                { EDropItemSyncKeys.Position, dropItem.Position },
                { EDropItemSyncKeys.InventoryItemData, itemData.Serialize() },
            };

            _networkEventSystem.RaiseEvent(ENetworkEvents.RemoveInnerItem, data, ETargetGroup.Others);
        }

        /// <summary>
        /// Item type is sent as an int and cast back to EDropItemType in OnCreateDropItem; Value
        /// carries the item's contents string.
        /// </summary>
        public void SendCreateItem(IDropItem dropItem)
        {
            var data = new Dictionary<byte, object>
            {
                { EDropItemSyncKeys.ItemType, (int) dropItem.ItemType },
                { EDropItemSyncKeys.Position, dropItem.Position },
                { EDropItemSyncKeys.Value, dropItem.Value },
            };

            _networkEventSystem.RaiseEvent(ENetworkEvents.CreateDropItem, data, ETargetGroup.Others);
        }

        /// <summary>
        /// Event ids with no registered handler are ignored.
        /// </summary>
        private void OnReciveNetworkEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if (_eventHandlers.ContainsKey(eventId))
            {
                _eventHandlers[eventId].Invoke(content);
            }
        }

        private void OnTakeDropItem(IDictionary<byte, object> content)
        {
            // Values are cast straight from the payload, so a payload missing a key or holding
            // another type throws here.
            var position = (Vector3)content[EDropItemSyncKeys.Position];
            var dropItem = _dropItemMediator.GetDropItemByPosition(position);

            // The item may already be gone locally, and then the event is dropped.
            if (dropItem == null)
            {
                return;
            }

            dropItem.Destroy();
        }

        private void OnCreateDropItem(IDictionary<byte, object> content)
        {
            var itemType = (EDropItemType)(int)content[EDropItemSyncKeys.ItemType];
            var position = (Vector3)content[EDropItemSyncKeys.Position];
            var value = (string)content[EDropItemSyncKeys.Value];
            // The new item is made by CreateDropCharacterItem from position and value alone, and
            // Build shows it and registers it with the mediator.
            var dropItem = _dropItemFactory.CreateDropCharacterItem(position, value);

            dropItem.Build(_dropItemMediator);
        }

        private void OnAddInnerItem(IDictionary<byte, object> content)
        {
            var position = (Vector3)content[EDropItemSyncKeys.Position];
            var itemData = (string)content[EDropItemSyncKeys.InventoryItemData];
            var inventoryItemData = new InventoryItemData(itemData);
            var dropItem = _dropItemMediator.GetDropItemByPosition(position);

            if (dropItem == null)
            {
                return;
            }

            dropItem.AddInnerItem(inventoryItemData);
        }

        private void OnRemoveInnerItem(IDictionary<byte, object> content)
        {
            var position = (Vector3)content[EDropItemSyncKeys.Position];
            var itemData = (string)content[EDropItemSyncKeys.InventoryItemData];
            var receivedItemData = new InventoryItemData(itemData);
            var dropItem = _dropItemMediator.GetDropItemByPosition(position);

            if (dropItem != null)
            {
                // The received data is a fresh instance, so the local entry is matched by type,
                // name and quantity. If none matches, null is passed on, and BackpackDropItem's
                // Contains check ignores it. This path calls the item directly, not the mediator's
                // RemoveInnerItem as BackpackDropItem.Take does.
                var existingItemData = dropItem.GetItems().FirstOrDefault(i => i.ItemType == receivedItemData.ItemType &&
                                                                               i.Name == receivedItemData.Name && i.Quantity == receivedItemData.Quantity);

                dropItem.RemoveInnerItem(existingItemData);
            }
        }

        /// <summary>
        /// Only the master writes, and only when the mediator holds at least one item.
        /// </summary>
        private void SendDropItemsToRoomProperties()
        {
            if (!_roomProperties.LocalPlayerIsMaster || _dropItemMediator.Count <= 0)
            {
                return;
            }

            var splitter = ':';
            var dropItems = _dropItemMediator.GetDropItems().ToList();
            var counter = 0;
            // itemsPerPart is at least 10 and grows to ceil(count/10), so the number of parts
            // never exceeds PropertyPart. With 25 items it is max(10, 3) = 10, giving parts of 10,
            // 10 and 5 in dropItems0 to dropItems2. With 150 items it is max(10, 15) = 15, giving
            // ten parts of 15.
            var itemsPerPart = Mathf.Max(PropertyPart, Mathf.CeilToInt(dropItems.Count / (float)PropertyPart));

            while (dropItems.Count > 0)
            {
                var part = Mathf.Min(dropItems.Count, itemsPerPart);
                var dataString = new StringBuilder();

                for (int i = 0; i < part; i++)
                {
                    // Always takes the head and removes it, so the list shrinks until the outer
                    // loop ends.
                    var dropItem = dropItems[0];
                    // Each entry becomes "type:x!y!z:value;"; position components are joined by
                    // '!' because the float text itself may contain '.' or ','.
                    var itemType = $"{(int)dropItem.ItemType}{splitter}";
                    var position = $"{Vector3ToString(dropItem.Position)}{splitter}";
                    var value = $"{dropItem.Value}{';'}";

                    dataString.Append(itemType + position + value);

                    dropItems.RemoveAt(0);
                }

                // Drops the trailing ';' of the last entry so that Split(';') on the receiver
                // yields no empty entry.
                var data = dataString.Remove(dataString.Length - 1, 1);
                var propertyPartName = DropItemsPropertyName + counter;

                _roomProperties.SetProperty(propertyPartName, data.ToString());

                counter++;
            }
        }

        /// <summary>
        /// The master is the writer, so it returns at once. Other clients split the text on ';' and
        /// then ':' into type, position and value. The type is parsed, but the item is created by
        /// CreateDropStartItem from position and value only.
        /// </summary>
        private void ReceiveDropItemsFromRoomProperties(string propertyName)
        {
            if (_roomProperties.LocalPlayerIsMaster)
            {
                return;
            }

            var data = _roomProperties.GetProperty(propertyName) as string;

            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            var items = data.Split(';');

            foreach (var itemData in items)
            {
                var itemProperties = itemData.Split(':');
                var itemType = (EDropItemType)int.Parse(itemProperties[0]);
                var position = Vector3Parse(itemProperties[1]);
                var value = itemProperties[2];

                // Position acts as identity: an item already at that position is left alone, so
                // repeated property updates do not duplicate items.
                if (_dropItemMediator.GetDropItemByPosition(position) == null)
                {
                    var dropItem = _dropItemFactory.CreateDropStartItem(position, value);

                    dropItem.Build(_dropItemMediator);
                }
            }
        }

        private Vector3 Vector3Parse(string value)
        {
            // Both '.' and ',' are turned into one separator taken from the current culture before
            // the three '!'-separated parts are parsed with float.Parse.
            var decimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

            value = value.Replace(".", decimalSeparator);
            value = value.Replace(",", decimalSeparator);

            var valSplit = value.Split('!');
            return new Vector3(float.Parse(valSplit[0]), float.Parse(valSplit[1]), float.Parse(valSplit[2]));
        }

        private string Vector3ToString(Vector3 vector)
        {
            // Uses the current culture's float formatting; Vector3Parse reverses this format.
            return $"{vector.x}{'!'}{vector.y}{'!'}{vector.z}";
        }

        public void Dispose()
        {
            _dropItemMediator.OnItemsCreated -= SendDropItemsToRoomProperties;
            _dropItemMediator.OnRemoveItem -= SendTakeItem;
            _dropItemMediator.OnAddInnerItem -= SendAddInnerItem;
            _dropItemMediator.OnRemoveInnerItem -= SendRemoveInnerItem;
            _networkEventSystem.OnReciveEvent -= OnReciveNetworkEvent;
        }
    }
}
