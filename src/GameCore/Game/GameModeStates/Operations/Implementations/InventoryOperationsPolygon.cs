/*
 * Runs the inventory side of the polygon mode for the local player. It fills the backpack with
 * ammo, spawns one drop item per weapon type, and drives the take-backpack window as the player
 * moves among drop items, takes and throws items, or dies. Initialize resolves every collaborator
 * from the container and wires the callbacks, so it has to run before anything else. Entering or
 * leaving a drop-item area opens or closes the window. Thrown or dropped items go into the first
 * drop item in range or into a new one spawned near the player, with contents carried as
 * serialized item data joined by '#'.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Characters.Weapons.Data;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameModeStates.Operations.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.SpawnPoints.Interfaces;
using General.WindowFSM.Interfaces;
using Zenject;

namespace GameCore.Game.GameModeStates.Operations.Implementations
{
    public class InventoryOperationsPolygon : IInventoryOperationsPolygon
    {
        /// <summary>
        /// Height added to the y of every drop item this class spawns near the player; for example,
        /// a player at y 0 drops a backpack at y 1.15.
        /// </summary>
        private const float BackpackDropItemYOffset = 1.15f;

        /// <summary>
        /// Used only in Initialize, to resolve the collaborators below.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IDropItemSpawner _dropItemSpawner;
        private ITakeBackpackWindowController _takeBackpackWindow;
        private IDropItemMediator _dropItemMediator;
        private IHudController _hudController;
        private IWeaponSelector _weaponSelector;
        private ISpawnPointProviderPolygon _spawnPointProvider;
        private IWeaponDataProvider _weaponDataProvider;
        private IAmmoDataProvider _ammoDataProvider;
        private IInventoryItemFactory _inventoryItemFactory;
        private IWindowFSM<EGameWindowType> _windowFsm;

        /// <summary>
        /// Reused visitors; each use calls Reset first so results from an earlier walk don't carry
        /// over.
        /// </summary>
        private GetWeaponsVisitor _getWeaponsVisitor;
        private GetWeaponVisitor _getWeaponVisitor;

        /// <summary>
        /// Set whenever an item is thrown out of the inventory, and while set, entering a drop-item
        /// area doesn't open the window. It is cleared only when the player leaves an area with no
        /// drop items left in range.
        /// </summary>
        private bool _isThrownFromBackpack;
        /// <summary>
        /// Drop items whose OnItemChange already carries a handler from this class, so reopening
        /// the window over the same item doesn't add the handler a second time.
        /// </summary>
        private readonly HashSet<IDropItem> _subscribedDropItems = new HashSet<IDropItem>();

        public InventoryOperationsPolygon(DiContainer container)
        {
            _container = container;
        }

        #region API

        /// <summary>
        /// Must be called once before any other member. It stores the player, resolves
        /// collaborators and subscribes to death and area events, and only then grants ammo and
        /// spawns weapon drop items, because both need the factory and providers resolved first.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;

            _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
            _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
            _dropItemMediator = _container.Resolve<IDropItemMediator>();
            _hudController = _container.Resolve<IHudController>();
            _weaponSelector = _container.Resolve<IWeaponSelector>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _ammoDataProvider = _container.Resolve<IAmmoDataProvider>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();
            _inventoryItemFactory = _container.Resolve<IInventoryItemFactory>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            
            var inventoryWindow = _container.Resolve<IInventoryWindow>();

            _getWeaponsVisitor = new GetWeaponsVisitor();
            _getWeaponVisitor = new GetWeaponVisitor();

            _localPlayer.Model.OnDie += LocalPlayerOnDie;
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea += OnDropItemsArea;

            // Throws from the inventory window use the same path as the forced swap in
            // OnTakeSelectedItems.
            inventoryWindow.SetOnThrowCallback(OnThrowItemFromInventory);
            _takeBackpackWindow.Initialize(_localPlayer.Inventory);

            AwardPlayerWithAmmo();
            CreateWeaponDropItems();
        }

        #endregion
        
        #region StartConfigure

        /// <summary>
        /// Puts one stack of each ammo type the provider returns into the backpack.
        /// </summary>
        private void AwardPlayerWithAmmo()
        {
            var allAmmo = _ammoDataProvider.GetAllAmmoData();
            foreach (var ammoData in allAmmo)
            {
                var item = _inventoryItemFactory.CreateItem(_localPlayer, ammoData);
                // The first call passes minus the current quantity, so if ChangeQuantity adds its
                // argument, the stack ends at exactly 999999 whatever the factory started it at.
                item.Data.ChangeQuantity(-item.Data.Quantity);
                item.Data.ChangeQuantity(999999);
                
                _localPlayer.Inventory.Backpack.PushItem(item);
            }
        }

        /// <summary>
        /// Builds one drop item per weapon type, holding every weapon of that type as a
        /// single-quantity weapon item.
        /// </summary>
        private void CreateWeaponDropItems()
        {
            var allWeaponsData = _weaponDataProvider.GetAllWeaponDatas()
                .Where(w => w.WeaponType != EWeaponType.Default);
            
            var spawnPoints = _spawnPointProvider.GetAllDropItemsPoints();
            
            // Each enum value's index in this list picks its spawn point, so each type keeps a
            // fixed point; values come in underlying-value order.
            var allWeaponTypes = System.Enum.GetValues(typeof(EWeaponType))
                .Cast<EWeaponType>().ToList();

            // The check counts all enum values, Default included, because the spawn-point index
            // runs over the whole list. With five values, at least five points are needed even
            // though Default's point stays unused.
            if (spawnPoints.Count < allWeaponTypes.Count)
            {
                throw new System.Exception("Error. Count of DropItems spawn points must be equal or more than WeaponTypes");
            }

            foreach (var weaponType in allWeaponTypes)
            {
                var dropItemData = allWeaponsData.Where(w => w.WeaponType == weaponType);
                // Types with no weapon data get no drop item, and Default is always among them
                // because it was filtered out above.
                if (dropItemData.Count() > 0)
                {
                    var itemsData = new List<string>();
                    foreach (var weaponData in dropItemData)
                    {
                        var itemData = new InventoryItemData(weaponData.WeaponName,
                            weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
                        
                        itemsData.Add(itemData.Serialize());
                    }
                    
                    // Joins the serialized items with '#', so two rifles become
                    // "<rifleA>#<rifleB>"; CreateDropItem builds the same format.
                    var serializedDropItemData = string.Join('#'.ToString(), itemsData);
                    var spawnPoint = spawnPoints[allWeaponTypes.IndexOf(weaponType)];
                    _dropItemSpawner.CreateAndSpawnDropItem(spawnPoint.Position, serializedDropItemData);
                }
            }
        }
        
        #endregion

        #region Open TakeBackpackWindow

        /// <summary>
        /// Called when the avatar enters or leaves a drop-item area, and the action button follows
        /// inArea.
        /// </summary>
        private void OnDropItemsArea(bool inArea)
        {
            var allDropItemsCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
            
            _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);
            
            if (inArea)
            {
                // After a throw the window stays closed on entering, and a dead player never gets
                // it.
                if (!_isThrownFromBackpack && _localPlayer.Model.IsLive)
                {
                    OpenAndCollectDropItems();
                }
            }
            else
            {
                // Leaving one area while other drop items are still in range reopens and refreshes
                // the window; only with nothing left does it close and the throw flag reset.
                if (allDropItemsCount != 0)
                {
                    OpenAndCollectDropItems();
                }
                else
                {
                    _windowFsm.Advance(EGameWindowType.NothingWindow);
                    _isThrownFromBackpack = false;
                }
            }
        }

        /// <summary>
        /// Does nothing with no drop items in range. Otherwise it hooks change events, points the
        /// window's take callback here, and opens and fills the window.
        /// </summary>
        public void OpenAndCollectDropItems()
        {
            if (_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
            {
                return;
            }
            
            var dropItems = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
            foreach (var dropItem in dropItems)
            {
                if (_subscribedDropItems.Add(dropItem))
                {
                    // Whichever drop item changed, the handler redraws from the dropItems
                    // enumerable captured at this call.
                    dropItem.OnItemChange += (changedDropItem) =>
                    {
                        OnDropItemChange(dropItems);
                    };
                }
            }
            
            _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
            _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
            
            DrawItemsInTakeBackpackWindow(dropItems);
        }

        /// <summary>
        /// Rebuilds the window list from every item in the given drop items, but only while the
        /// window is open, so changes made while it is closed draw nothing.
        /// </summary>
        private void OnDropItemChange(IEnumerable<IDropItem> dropItems)
        {
            var collectItems = new List<IInventoryItemData>();
            foreach (var dropItem in dropItems)
            {
                foreach (var item in dropItem.GetItems())
                {
                    collectItems.Add(item);
                }
            }

            if (_takeBackpackWindow.IsOpen)
            {
                _takeBackpackWindow.Draw(collectItems);
                _takeBackpackWindow.UpdateItemViewsStates();
            }
        }
        
        /// <summary>
        /// Takes each selected item in turn; a weapon taken with no free weapon slot swaps out a
        /// held weapon instead.
        /// </summary>
        private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
        {
            // ToArray fixes the selection before the loop removes taken items from the window.
            foreach (var itemToTake in itemsToTake.ToArray())
            {
                // Recomputed per item because each take changes the count. For example, with a
                // maximum of 3 and 2 held, the first weapon sees 1 free slot and the next sees 0.
                var remainingSlotsCount = _localPlayer.Inventory.Weapons.MaxItemsCount - _localPlayer.Inventory.Weapons.ItemsCount;
                if (itemToTake.ItemType == EInventoryItemType.Weapon && remainingSlotsCount == 0)
                {
                    var isCurrentWeaponDefault = _localPlayer.WeaponsContainer.CurrentWeapon == _localPlayer.WeaponsContainer.DefaultWeapon;
                    IWeapon throwingWeapon;
                    // The default weapon is never the one thrown; while it is held, the first
                    // weapon in the weapon slots is swapped out instead.
                    if (isCurrentWeaponDefault)
                    {
                        _getWeaponVisitor.Reset();
                        _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault().Accept(_getWeaponVisitor);
                        throwingWeapon = _getWeaponVisitor.Weapon;
                    }
                    else
                    {
                        throwingWeapon = _localPlayer.WeaponsContainer.CurrentWeapon;
                    }

                    _localPlayer.Inventory.Weapons.PopItem(throwingWeapon);
                    // The swapped-out weapon goes into the first drop item in range, or into a new
                    // one if none is in range.
                    OnThrowItemFromInventory(throwingWeapon.Data);
                    
                    _localPlayer.AvatarHittingController.TakeItem(itemToTake);
                    
                    _getWeaponsVisitor.Reset();
                    _localPlayer.Inventory.Weapons.Accept(_getWeaponsVisitor);
                    var playerWeapons = _getWeaponsVisitor.GetWeapons();
                    // Makes the newly taken weapon current by matching its name against the
                    // weapons the inventory now holds.
                    foreach (var playerWeapon in playerWeapons)
                    {
                        if (playerWeapon.Name == itemToTake.Name)
                        {
                            _localPlayer.WeaponsContainer.SetCurrentWeapon(playerWeapon);
                        }
                    }

                    _takeBackpackWindow.Remove(itemToTake);
                    _weaponSelector.SelectWeapon(itemToTake.Name);

                    // Redraws from the area instead of only removing the item, so the weapon just
                    // thrown appears in the window.
                    DrawItemsInTakeBackpackWindow(_localPlayer.AvatarHittingController.DropItemsInArea);
                }
                else
                {
                    // With a free slot, or for a non-weapon item, the item is simply taken and
                    // removed from the window list.
                    _localPlayer.AvatarHittingController.TakeItem(itemToTake);
                    _takeBackpackWindow.Remove(itemToTake);
                }
            }
        }

        private void DrawItemsInTakeBackpackWindow(IEnumerable<IDropItem> dropItemsInArea)
        {
            var collectItems = new List<IInventoryItemData>();
            foreach (var dropItem in dropItemsInArea)
            {
                foreach (var item in dropItem.GetItems())
                {
                    collectItems.Add(item);
                }
            }
            
            _takeBackpackWindow.Draw(collectItems);
            _takeBackpackWindow.UpdateItemViewsStates();
        }

        /// <summary>
        /// Puts a thrown item back into the world and records that a throw happened.
        /// </summary>
        private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
        {
            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
            if (_localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount != 0)
            {
                var dropItem = dropItemsInArea.FirstOrDefault();
                // The item is added both to the local drop item and through the mediator; an open
                // window gets the item appended rather than redrawn.
                dropItem.AddInnerItem(thrownItemData);
                _dropItemMediator.AddInnerItem(dropItem, thrownItemData);

                if (_takeBackpackWindow.IsOpen)
                {
                    _takeBackpackWindow.Add(thrownItemData);
                    _takeBackpackWindow.UpdateItemViewsStates();
                }
            }
            else
            {
                // With nothing in range, a new drop item is spawned at a free spot near the
                // avatar, raised by the offset.
                var position = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
                var spawnPosition = new UnityEngine.Vector3(position.x,
                    position.y + BackpackDropItemYOffset, position.z);

                CreateDropItem(new List<IInventoryItemData>() { thrownItemData },
                    spawnPosition);
            }
            
            _isThrownFromBackpack = true;
        }

        /// <summary>
        /// Serializes all given items into one '#'-joined string and spawns a single drop item
        /// carrying them.
        /// </summary>
        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, UnityEngine.Vector3 position)
        {
            var serializedItemsData =
                string.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            
            _dropItemSpawner.CreateAndSpawnDropItem(position, serializedItemsData);
        }

        /// <summary>
        /// On death, every inventory item goes into one drop item above the player's position; an
        /// empty inventory drops nothing.
        /// </summary>
        private void LocalPlayerOnDie(EHitType hitType, EWeaponType weaponType, int damageOwnerId, string weaponName, int[] assits)
        {
            if (_localPlayer.Inventory.ItemsCount != 0)
            {
                var allItems = _localPlayer.Inventory.GetAllIInventoryItemData();
                var position = new UnityEngine.Vector3(_localPlayer.Position.x,
                    _localPlayer.Position.y + BackpackDropItemYOffset, _localPlayer.Position.z);
        
                CreateDropItem(allItems, position);
            }
        }
        
        #endregion
        
        public void CustomUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// Removes the two subscriptions made in Initialize.
        /// </summary>
        public void Dispose()
        {
            _localPlayer.Model.OnDie -= LocalPlayerOnDie;
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;
        }
    }
}
