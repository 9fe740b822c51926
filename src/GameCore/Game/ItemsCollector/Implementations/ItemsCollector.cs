/*
 * Chooses which dropped items in range the player can pick up, marks them in the backpack window,
 * then takes them one at a time on a timer. CollectItemsInArea builds the selection from every
 * drop's item data and the free slots of each inventory group, then starts a short delay before
 * taking begins. CustomUpdate must be called each frame with the elapsed time. It runs the start
 * delay, then takes one item per interval, raising OnAutoTakeItem for each and OnEndTakeItems at
 * the end. Each CollectItemsInArea call clears all four working lists first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.ItemsCollector.Interfaces;

namespace GameCore.Game.ItemsCollector.Implementations
{
    public class ItemsCollector : IItemsCollector
    {
        public event Action<IInventoryItemData> OnAutoTakeItem;

        public event Action OnEndTakeItems;

        private const float TimerBetweenItemsMaxValue = 0.2f;

        private const float TimerBeforeItemsMaxValue = 0.3f;

        private readonly IInventory _playerInventory;

        private readonly IWeaponDataProvider _weaponDataProvider;

        private readonly ITakeBackpackWindowController _takeBackpackWindowController;

        /// <summary>
        /// Bullet names the player will be able to use: those of weapons already held plus those of
        /// weapons being taken. Ammo with any other name is not selected.
        /// </summary>
        private readonly IList<string> _bulletNamesForTake;

        private IList<IInventoryItemData> _allItemsData;

        private List<IInventoryItemData> _itemsToTake;

        private IList<IInventoryItemData> _weaponsToTakeWithUniqueNames;

        /// <summary>
        /// Both timers are null while idle; a non-null value means that phase is counting down.
        /// </summary>
        private float? _timerBefore;

        private float? _timerBetween;

        private int _itemsToTakeCounter;

        public ItemsCollector(IInventory playerInventory, IWeaponDataProvider weaponDataProvider,
            ITakeBackpackWindowController takeBackpackWindowController)
        {
            _playerInventory = playerInventory;
            _weaponDataProvider = weaponDataProvider;
            _takeBackpackWindowController = takeBackpackWindowController;

            _allItemsData = new List<IInventoryItemData>();
            _bulletNamesForTake = new List<string>();
            _itemsToTake = new List<IInventoryItemData>();
            _weaponsToTakeWithUniqueNames = new List<IInventoryItemData>();
        }

        public void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea)
        {
            _allItemsData.Clear();
            _bulletNamesForTake.Clear();
            _itemsToTake.Clear();
            _weaponsToTakeWithUniqueNames.Clear();

            foreach (IDropItem dropItem in dropItemsInArea)
            {
                foreach (IInventoryItemData itemData in dropItem.GetItems())
                {
                    _allItemsData.Add(itemData);
                }
            }

            IEnumerable<IInventoryItemData> playerWeaponsData =
                _playerInventory.Weapons.GetContainsItems().Select(i => i.Data);

            // Keeps only weapons the player does not already hold by name, ordered by weapon type
            // value from highest to lowest. The query is deferred and runs in the loop below.
            var allWeaponsData = _allItemsData.Where(i =>
                    i.ItemType == EInventoryItemType.Weapon && _playerInventory.Weapons.GetFirstItem(i.Name) == null)
                .OrderByDescending(i => _weaponDataProvider.GetWeaponData(i.Name).WeaponType);

            // Keeps the first weapon seen for each name, so duplicate drops collapse to the one
            // ordered highest.
            foreach (IInventoryItemData item in allWeaponsData)
            {
                bool canInclude = true;

                foreach (IInventoryItemData otherItem in _weaponsToTakeWithUniqueNames)
                {
                    if (item.Name == otherItem.Name)
                    {
                        canInclude = false;
                    }
                }

                if (canInclude)
                {
                    _weaponsToTakeWithUniqueNames.Add(item);
                }
            }

            // With 3 slots and 2 weapons held there is 1 free slot, so only the first unique
            // weapon is taken. Zero or a negative count makes Take return nothing.
            int freeWeaponSlots = _playerInventory.Weapons.MaxItemsCount -
                                  _playerInventory.Weapons.ItemsCount;

            var weaponsToTake = _weaponsToTakeWithUniqueNames.Take(freeWeaponSlots);

            AddAmmosNamesToCollectionFromByWeaponName(weaponsToTake, _bulletNamesForTake);
            AddAmmosNamesToCollectionFromByWeaponName(playerWeaponsData, _bulletNamesForTake);

            int freeAidKitSlots = _playerInventory.Backpack.MaxItemsCount -
                                  _playerInventory.Backpack.ItemsCount;

            var aidKitsToTake =
                _allItemsData.Where(i => i.ItemType == EInventoryItemType.AidKit).Take(freeAidKitSlots);

            int freeArmorSlots = _playerInventory.Armor.MaxItemsCount -
                                 _playerInventory.Armor.ItemsCount;

            var armorToTake =
                _allItemsData.Where(i => i.ItemType == EInventoryItemType.Armor).Take(freeArmorSlots);

            // Aid kits and ammo share the backpack, and aid kits are counted first. With 10
            // backpack slots, 6 used and 3 aid kits found, all 3 kits are taken and ammo gets 1
            // slot.
            int freeAmmoSlots = _playerInventory.Backpack.MaxItemsCount -
                                _playerInventory.Backpack.ItemsCount - aidKitsToTake.Count();

            var ammoToTake =
                _allItemsData.Where(i =>
                    i.ItemType == EInventoryItemType.Ammo && _bulletNamesForTake.Any(b => b == i.Name)).Take(
                    freeAmmoSlots);

            _itemsToTake.AddRange(weaponsToTake);
            _itemsToTake.AddRange(aidKitsToTake);
            _itemsToTake.AddRange(armorToTake);
            _itemsToTake.AddRange(ammoToTake);

            // Every chosen item is shown as selected but disabled before any item is actually
            // taken.
            foreach (IInventoryItemData item in _itemsToTake)
            {
                _takeBackpackWindowController.SetItemViewState(item,
                    EInventoryGroupBackpackItemState.DisabledSelected);
            }

            _takeBackpackWindowController.UpdateItemViewsStates();

            _timerBefore = TimerBeforeItemsMaxValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_timerBefore != null)
            {
                // When the start delay expires, the interval timer starts in the same frame, and
                // the block below already reduces it by this frame's time.
                _timerBefore -= deltaTime;

                if (_timerBefore <= 0)
                {
                    UpdateBeginTakingItems();
                }
            }

            if (_timerBetween != null)
            {
                _timerBetween -= deltaTime;

                if (_timerBetween <= 0)
                {
                    UpdatesTakingItems();
                }
            }
        }

        public void Dispose()
        {
            OnAutoTakeItem = null;
            OnEndTakeItems = null;
        }

        private void AddAmmosNamesToCollectionFromByWeaponName(IEnumerable<IInventoryItemData> collectionForGet,
            IList<string> collectionForSet)
        {
            foreach (IInventoryItemData weapon in collectionForGet)
            {
                // Each weapon's bullet name is looked up and added only once, so two weapons that
                // share a bullet add it a single time.
                string bulletName = _weaponDataProvider.GetWeaponData(weapon.Name).BulletName;

                if (!collectionForSet.Contains(bulletName))
                {
                    collectionForSet.Add(bulletName);
                }
            }
        }

        private void TakeItem(IInventoryItemData itemToTake)
        {
            // If the window has closed, the item is skipped. The counter in UpdatesTakingItems
            // still advances, so the item is not retried.
            if (_takeBackpackWindowController.IsOpen)
            {
                _allItemsData.Remove(itemToTake);
                _takeBackpackWindowController.Remove(itemToTake);
                OnAutoTakeItem?.Invoke(itemToTake);
            }
        }

        private void UpdatesTakingItems()
        {
            // Each expiry takes the next item and restarts the timer at 0.3 seconds. With 3 items,
            // they are taken about 0.3, 0.6 and 0.9 seconds after the start delay; one more expiry
            // ends the run and raises OnEndTakeItems.
            _timerBetween = TimerBeforeItemsMaxValue;

            if (_itemsToTakeCounter < _itemsToTake.Count)
            {
                TakeItem(_itemsToTake[_itemsToTakeCounter]);
                _itemsToTakeCounter++;
            }
            else
            {
                _timerBetween = null;
                OnEndTakeItems?.Invoke();
            }
        }

        private void UpdateBeginTakingItems()
        {
            _timerBefore = null;
            _timerBetween = TimerBeforeItemsMaxValue;
            _itemsToTakeCounter = 0;
        }
    }
}
