/*
 * Gives a player the deathmatch starting kit: two weapons named in a JSON resource, plus eight
 * fixed calibers of ammo in large stacks in the backpack.
 */
using System.Linq;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.GameModeStates.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using General.ResourceProviders.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.GameModeStates.StartItems
{
    public class DeathmatchStartItems : IGameStartItems
    {
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";

        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IResourceProvider _resourceProvider;

        public DeathmatchStartItems(IInventoryItemFactory inventoryItemFactory, IResourceProvider resourceProvider)
        {
            _inventoryItemFactory = inventoryItemFactory;
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Throws if the resource is missing. The JSON must have at least two top-level keys or the
        /// indexing below fails.
        /// </summary>
        public void Award(IPlayer player)
        {
            var startWeaponJson = _resourceProvider.LoadAsset<TextAsset>(StartWeaponsAssetPath);

            if (startWeaponJson == null)
            {
                throw new System.Exception($"Error. Json: {StartWeaponsAssetPath} - not found in resources.");
            }

            // Only the top-level keys are used, as weapon names; the inner dictionaries are parsed
            // but not read.
            var startWeapons = JsonMapper.ToObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>(startWeaponJson.text);
            var startWeaponKeys = startWeapons.Keys.ToArray();
            // The first two keys in the dictionary's enumeration order become the weapons, pushed
            // into the weapon slots in that order.
            var weapon = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Weapon, startWeaponKeys[0]);
            var secondWeapon = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Weapon, startWeaponKeys[1]);

            player.Inventory.Weapons.PushItem(weapon);
            player.Inventory.Weapons.PushItem(secondWeapon);

            // The calibers are fixed here, independent of the JSON and of which weapons were
            // chosen.
            var ammo1 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "0.45mm");
            var ammo2 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "7.62mm");
            var ammo3 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "5.56mm");
            var ammo4 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "12mm");
            var ammo5 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "0.44mm");
            var ammo6 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "9mm");

            var ammo7 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "0.50BMG");
            var ammo8 = _inventoryItemFactory.CreateItem(player, EInventoryItemType.Ammo, "40mm");
            
            // Each stack gets ChangeQuantity(9999999) with no zeroing first, so the result is
            // whatever the factory gave plus that amount if ChangeQuantity adds.
            ammo1.Data.ChangeQuantity(9999999);
            ammo2.Data.ChangeQuantity(9999999);
            ammo3.Data.ChangeQuantity(9999999);
            ammo4.Data.ChangeQuantity(9999999);
            ammo5.Data.ChangeQuantity(9999999);
            ammo6.Data.ChangeQuantity(9999999);
            
            ammo7.Data.ChangeQuantity(9999999);
            ammo8.Data.ChangeQuantity(9999999);
            
            player.Inventory.Backpack.PushItem(ammo1);
            player.Inventory.Backpack.PushItem(ammo2);
            player.Inventory.Backpack.PushItem(ammo3);
            player.Inventory.Backpack.PushItem(ammo4);
            player.Inventory.Backpack.PushItem(ammo5);
            player.Inventory.Backpack.PushItem(ammo6);
            
            player.Inventory.Backpack.PushItem(ammo7);
            player.Inventory.Backpack.PushItem(ammo8);
        }
    }
}
