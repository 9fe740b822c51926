/*
 * Holds an item's name, icon, type and quantity, and turns them into an ampersand-separated string
 * and back. Serialize writes the name, the numeric type and the quantity. The string constructor
 * splits that form and reloads the icon from Resources, so the icon itself is never written.
 */
using System;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    public class InventoryItemData : IInventoryItemData
    {
        public string Name { get; private set; }

        public Sprite Icon { get; private set; }

        public EInventoryItemType ItemType { get; private set; }

        public int Quantity { get; private set; }

        public InventoryItemData(string name, Sprite icon, EInventoryItemType itemType,
            int quantity)
        {
            Name = name;
            Icon = icon;
            ItemType = itemType;
            Quantity = quantity;
        }

        public InventoryItemData(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new Exception($"Erorr. Invalid json: {json}");
            }

            Deserialize(json);
        }

        public void ChangeQuantity(int amount)
        {
            // A negative amount subtracts, and the result is clamped at zero: a quantity of 5
            // changed by -8 gives 0.
            Quantity += amount;

            if (Quantity < 0)
            {
                Quantity = 0;
            }
        }

        public string Serialize()
        {
            char separator = '&';

            return $"{Name}{separator}{(int) ItemType}{separator}{Quantity}";
        }

        private void Deserialize(string value)
        {
            string[] values = value.Split(new char[] {'&'});

            Name = values[0];
            ItemType = (EInventoryItemType) Convert.ToInt32(values[1]);
            Quantity = Convert.ToInt32(values[2]);
            // The sprite path is built from the type enum's name and the item name, as
            // ItemsIcons/<type>/<name>.
            Icon = Resources.Load<Sprite>($"ItemsIcons/{ItemType}/{Name}");
        }
    }
}
