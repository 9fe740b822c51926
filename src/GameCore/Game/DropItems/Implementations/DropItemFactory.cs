/*
 * Builds backpack drop items. It spawns a pooled backpack prefab and wraps it in a
 * BackpackDropItem whose contents are a '#'-joined string of serialized inventory items. It then
 * parents the view under a shared container and binds the item to the view. Gold prefabs are used
 * for start items and silver for character drops. The parameterless method generates random
 * contents and leaves positioning to the caller. The overloads take a ready-made content string
 * and a position.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Data;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Characters.Armor.Data;
using GameCore.Game.Characters.Armor.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Enums;
using GameCore.Game.DropItems.Items.Implementations;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.DropItems.Items.Views;
using GameCore.Game.GameObjectParentStorage.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Pool.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using MVC;
using UnityEngine;

namespace GameCore.Game.DropItems.Implementations {
    public class DropItemFactory : IDropItemFactory {
        private const string GoldBackpackPrefabName = "BackpackDropItemGold";
        private const string SilverBackpackPrefabName = "BackpackDropItemSilver";
        /// <summary>
        /// Name of the container that every drop view is attached to through AttachObject.
        /// </summary>
        private const string DropitemsParentName = "_DropItemsParent";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _gameObjectParentStorage;

        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IAmmoDataProvider _ammoDataProvider;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IAidKitsDataProvider _aidKitsDataProvider;
        private readonly IArmorDataProvider _armorDataProvider;

        public DropItemFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage gameObjectParentStorage,
            IWeaponDataProvider weaponDataProvider,
            IAmmoDataProvider ammoDataProvider, IInventoryItemFactory inventoryItemFactory,
            IAidKitsDataProvider aidKitsDataProvider, IArmorDataProvider armorDataProvider) {

            _poolWrapper = poolWrapper;
            _gameObjectParentStorage = gameObjectParentStorage;
            _weaponDataProvider = weaponDataProvider;
            _ammoDataProvider = ammoDataProvider;
            _inventoryItemFactory = inventoryItemFactory;
            _aidKitsDataProvider = aidKitsDataProvider;
            _armorDataProvider = armorDataProvider;
        }

        public IDropItem CreateDropStartItem() {
            // Spawned at the origin with no parent. This overload has no position, so the caller
            // must call SetPosition afterwards, as DropItemSpawner does.
            GameObject itemObject = _poolWrapper.Spawn(GoldBackpackPrefabName, Vector3.zero, Quaternion.identity, null);
            DropItemView dropView = itemObject.GetComponent<DropItemView>();

            // A random weapon is chosen, and its ammo is looked up by the weapon's BulletName, so
            // the ammo always matches the weapon.
            string startWeaponKey = _weaponDataProvider.GetRandomWeaponKey();
            WeaponData weaponData = _weaponDataProvider.GetWeaponData(startWeaponKey);
            IInventoryItemData ammoItemData = _ammoDataProvider.GetAmmoData(weaponData.BulletName);
            InventoryItemData weaponItemData = new InventoryItemData(startWeaponKey, weaponData.WeaponIcon,
                EInventoryItemType.Weapon, 1);
            AidKitData aidKitData = _aidKitsDataProvider.GetAidKitData("MediumAidKit");
            ArmorData armorData = _armorDataProvider.GetArmorData("ArmorLevel2");

            // Content order is ammo first, then the weapon, then the aid kit when one is included.
            List<string> valuesList = new List<string>();
            valuesList.Add(ammoItemData.Serialize());
            valuesList.Add(weaponItemData.Serialize());

            // ChanceToDrop works as a probability. For example, 0.25 includes the aid kit about
            // one time in four, and 0 never includes it.
            bool addAidKit = Random.Range(0f, 1f) < aidKitData.ChanceToDrop;
            if (addAidKit) {
                InventoryItemData aidKitItemData = new InventoryItemData(aidKitData.Name, aidKitData.Icon,
                    EInventoryItemType.AidKit, aidKitData.Quantity);
                valuesList.Add(aidKitItemData.Serialize());
            }

            // Produces, for example, "ammo#weapon" or "ammo#weapon#aidkit", where each part is an
            // item's Serialize output.
            string value = string.Join(('#').ToString(), valuesList);

            // Typed WeaponBackpackStart, so GetCountByType counts it among start items.
            BackpackDropItem item = new BackpackDropItem(EDropItemType.WeaponBackpackStart, value, _inventoryItemFactory);
            dropView.SetDependences(_poolWrapper);
            _gameObjectParentStorage.AttachObject(DropitemsParentName, dropView.transform);
            item.Bind<EDropItemLogicUnit>(dropView);
            return item;
        }

        /// <summary>
        /// Same kind of gold start item, but the contents and position come from the caller and
        /// SetPosition is applied here.
        /// </summary>
        public IDropItem CreateDropStartItem(Vector3 position, string value) {
            return CreateDropItem(EDropItemType.WeaponBackpackStart, GoldBackpackPrefabName, position, value);
        }

        public IDropItem CreateDropCharacterItem(Vector3 position, string value) {
            return CreateDropItem(EDropItemType.WeaponBackpackPlayer, SilverBackpackPrefabName, position, value);
        }

        /// <summary>
        /// Shared path for the positioned overloads. SetPosition runs after Bind, once the item is
        /// connected to its view.
        /// </summary>
        private IDropItem CreateDropItem(EDropItemType dropItemType, string prefabName, Vector3 position, string value) {
            GameObject itemObject = _poolWrapper.Spawn(prefabName, Vector3.zero, Quaternion.identity, null);
            DropItemView dropView = itemObject.GetComponent<DropItemView>();

            BackpackDropItem item = new BackpackDropItem(dropItemType, value, _inventoryItemFactory);
            dropView.SetDependences(_poolWrapper);
            _gameObjectParentStorage.AttachObject(DropitemsParentName, dropView.transform);
            item.Bind<EDropItemLogicUnit>(dropView);
            item.SetPosition(position);
            return item;
        }
    }
}
