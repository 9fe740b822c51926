/*
 * Builds an Armor inventory item from the armor definition stored under a key, copying its name
 * and icon into new item data of type Armor.
 */
using GameCore.Game.Characters.Armor.Data;
using GameCore.Game.Characters.Armor.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;

namespace GameCore.Game.Characters.Armor.Controllers
{
    public class ArmorFactory : IArmorFactory
    {
        private readonly IArmorDataProvider _armorDataProvider;

        public ArmorFactory(IArmorDataProvider armorDataProvider)
        {
            _armorDataProvider = armorDataProvider;
        }

        public IArmor CreateArmor(string key)
        {
            // Throws if the provider has no data loaded or the key is unknown.
            ArmorData armorData = _armorDataProvider.GetArmorData(key);

            InventoryItemData itemData = new InventoryItemData(armorData.Name, armorData.Icon, EInventoryItemType.Armor, 1);

            return new Armor(itemData);
        }
    }
}
