/*
 * Builds an aid kit from its configured data. The lookup throws if the key is unknown or the data
 * is not loaded. Name, icon, the AidKit item type and the quantity become the inventory item data,
 * which is passed to AidKit together with the full record.
 */
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
namespace GameCore.Game.Characters.AidKits.Controllers
{
    public class AidKitsFactory : IAidKitsFactory
    {
        private readonly IAidKitsDataProvider _aidKitsDataProvider;
        public AidKitsFactory(IAidKitsDataProvider aidKitsDataProvider)
        {
            _aidKitsDataProvider = aidKitsDataProvider;
        }

        public IAidKit CreateAidKit(string key)
        {
            var data = _aidKitsDataProvider.GetAidKitData(key);
            InventoryItemData inventoryItemData =
                new InventoryItemData(data.Name, data.Icon, EInventoryItemType.AidKit, data.Quantity);

            return new AidKit(inventoryItemData, data);
        }
    }
}
