/*
 * Handles the local player's side of looting and dropping: Initialize resolves collaborators from
 * the container, builds an items collector over the player's inventory, and hooks death, landing,
 * drop-area and throw events. When the player enters range of drop items, the take-backpack window
 * opens with their combined contents and the collector starts on them. Picking items from that
 * window moves them into the inventory; if the weapon slots are full, a weapon is swapped out
 * first. Thrown or death-dropped items go into a drop item already in range or into a newly
 * spawned, network-synced one. The shared _isThrownFromBackpack flag stops the window from
 * reopening after a throw until the player leaves every drop area. Initialize must run before any
 * other member, because the fields it sets stay null until then.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Enums;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.ItemsCollector.Implementations;
using GameCore.Game.ItemsCollector.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.WindowFSM.Interfaces;
using Network.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Implementations
{
   public class InventoryOperations : IInventoryOperations
   {
      /// <summary>
      /// Vertical lift added to every backpack spawn position, both for single thrown items and for
      /// the death drop.
      /// </summary>
      private const float BackpackDropItemYOffset = 1.15f;
      
      /// <summary>
      /// Kept so collaborators can be resolved in Initialize rather than in the constructor.
      /// </summary>
      private readonly DiContainer _container;
      private IPlayer _localPlayer;
      private IDropItemSpawner _dropItemSpawner;
      private IDropItemSyncManager _dropItemSyncManager;
      private ITakeBackpackWindowController _takeBackpackWindow;
      private IDropItemMediator _dropItemMediator;
      private IHudController _hudController;
      private IItemsCollector _itemsCollector;
      private IWeaponSelector _weaponSelector;
      private IWindowFSM<EGameWindowType> _windowFsm;
      private INetworkProperties _networkProperties;
      private IAidKitsController _aidKitsController;
      private IDailyTasksProgressStorage _dailyTasksProgressStorage;
      
      private GetWeaponsVisitor _getWeaponsVisitor;
      /// <summary>
      /// The single-weapon visitor is reused and reset before each use.
      /// </summary>
      private GetWeaponVisitor _getWeaponVisitor;
      private AidKitsVisitor _aidKitsVisitor;

      
      /// <summary>
      /// Set by every throw and cleared only when the player leaves a drop area with no drop items
      /// left in range; while set, entering a drop area does not open the window.
      /// </summary>
      private bool _isThrownFromBackpack;
      /// <summary>
      /// HashSet.Add returns false for a drop item already seen, so each drop item gets its
      /// OnItemChange handler only once, however often the window is reopened.
      /// </summary>
      private readonly HashSet<IDropItem> _subscribedDropItems = new HashSet<IDropItem>();

      public InventoryOperations(DiContainer container)
      {
         _container = container;
      }

      /// <summary>
      /// Must be called once with the local player before CustomUpdate, Dispose,
      /// OpenAndCollectDropItems or TryToUseAidKit, since those read the fields set here.
      /// </summary>
      public void Initialize(IPlayer localPlayer)
      {
         _localPlayer = localPlayer;
         _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
         _dropItemSyncManager = _container.Resolve<IDropItemSyncManager>();
         _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
         _dropItemMediator = _container.Resolve<IDropItemMediator>();
         _hudController = _container.Resolve<IHudController>();
         _weaponSelector = _container.Resolve<IWeaponSelector>();
         _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
         _networkProperties = _container.Resolve<INetworkProperties>();
         _dailyTasksProgressStorage = _container.Resolve<IDailyTasksProgressStorage>();
         _aidKitsController = _container.Resolve<IAidKitsController>();

         IGameRoundLandingAreaController gameRoundLandingAreaController = 
            _container.Resolve<IGameRoundLandingAreaController>();
         IInventoryWindow inventoryWindow = _container.Resolve<IInventoryWindow>();
         IWeaponDataProvider weaponDataProvider = _container.Resolve<IWeaponDataProvider>();

         _getWeaponsVisitor = new GetWeaponsVisitor();
         _getWeaponVisitor = new GetWeaponVisitor();
         _aidKitsVisitor = new AidKitsVisitor();
         
         _itemsCollector = 
            new ItemsCollector.Implementations.ItemsCollector(_localPlayer.Inventory, weaponDataProvider, _takeBackpackWindow);
         // Items the collector takes on its own go through the same TakeItem path as manual takes,
         // and an aid kit also turns the HUD aid kit button on.
         _itemsCollector.OnAutoTakeItem += itemToTake =>
         {
            _localPlayer.AvatarHittingController.TakeItem(itemToTake);

            if (itemToTake.ItemType == EInventoryItemType.AidKit)
            {
               _hudController.SetElementState(EHudControllerElement.AidKitButton, true);
            }
            
            else if (itemToTake.ItemType == EInventoryItemType.Armor)
            {
            }
         };

         _localPlayer.Model.OnDie += LocalPlayerOnOnDie;
     
         // The landing-complete callback spawns drop items only when LocalPlayerIsMaster is true.
         gameRoundLandingAreaController.AddOnComplete(() =>
         {
            if (_networkProperties.LocalPlayerIsMaster)
            {
               _dropItemSpawner.CreateAndSpawnDropItems(60);
            }
         });
         
         _localPlayer.AvatarsContainer.AvatarHittingController.
            OnDropItemsArea += OnDropItemsArea;
         inventoryWindow.SetOnThrowCallback(OnThrowItemFromInventory);
         _takeBackpackWindow.Initialize(_localPlayer.Inventory);
         _aidKitsController.Initialize(_localPlayer);
      }

      /// <summary>
      /// The count is read before anything else. Entering an area opens the window only if the
      /// player is alive and has not just thrown something. Leaving one area while others are still
      /// in range reopens the window with what remains. Leaving with none in range closes it and
      /// clears the throw flag.
      /// </summary>
      private void OnDropItemsArea(bool inArea)
      {
         int dropItemInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
         _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);
         
         if (inArea)
         {
            if (!_isThrownFromBackpack && _localPlayer.Model.IsLive)
            {
               OpenAndCollectDropItems();
            }
         }
         else
         {
            if (dropItemInAreaCount != 0)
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
      /// Returns at once when nothing is in range. Otherwise, each call adds daily-task progress
      /// for every player or start backpack in range, then subscribes, opens the window, draws and
      /// starts collecting, in that order.
      /// </summary>
      public void OpenAndCollectDropItems()
      {
         if (_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
         {
            return;
         }
         IEnumerable<IDropItem> dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
         
         foreach (IDropItem dropItem in dropItemsInArea)
         {
            if (dropItem.ItemType == EDropItemType.WeaponBackpackPlayer)
            {
               _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenPlayerDropItem, 1);
            }
            else if (dropItem.ItemType == EDropItemType.WeaponBackpackStart)
            {
               _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenStartDropItem, 1);
            }

            if (_subscribedDropItems.Add(dropItem))
            {
               // The lambda captures the sequence passed to this call, so later item changes
               // redraw from that sequence and not from a fresh area query.
               dropItem.OnItemChange += _ => OnDropItemChange(dropItemsInArea);
            }
         }
         
         // The take callback is registered before the window state advances, so the window can
         // report selections to OnTakeSelectedItems.
         _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
         _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
         
         DrawItemsInTakeBackpackWindow(dropItemsInArea);
         _itemsCollector.CollectItemsInArea(dropItemsInArea);
      }

      public void TryToUseAidKit()
      {
         _aidKitsController.TryToUseAidKit();
      }

      /// <summary>
      /// Flattens the items of all given drop items into one list and redraws only while the window
      /// is open, so changes in a closed window draw nothing.
      /// </summary>
      private void OnDropItemChange(IEnumerable<IDropItem> dropItems)
      {
         List<IInventoryItemData> containsItemsInDropItems = new List<IInventoryItemData>();

         foreach (IDropItem dropItem in dropItems)
         {
            foreach (IInventoryItemData itemData in dropItem.GetItems())
            {
               containsItemsInDropItems.Add(itemData);
            }
         }

         if (_takeBackpackWindow.IsOpen)
         {
            _takeBackpackWindow.Draw(containsItemsInDropItems);
         }

      }

      private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
      {
         // The selection is copied with ToArray because the loop takes items, removes them from
         // the window and redraws it while iterating.
         foreach (IInventoryItemData itemData in itemsToTake.ToArray())
         {
            // Free slots are recomputed for each item, because an earlier take in the same loop
            // may have filled a slot. Example: MaxItemsCount 3 and ItemsCount 3 give 0, so a
            // weapon goes through the swap path.
            int weaponsEmptySlotsCount = _localPlayer.Inventory.Weapons.MaxItemsCount -
                                         _localPlayer.Inventory.Weapons.ItemsCount;

            if (itemData.ItemType == EInventoryItemType.Weapon && weaponsEmptySlotsCount == 0)
            {
               // With bare hands held, the weapon thrown is the first one in the inventory.
               // Otherwise it is the weapon in hand.
               bool inHandIsBareHands =  _localPlayer.WeaponsContainer.CurrentWeapon ==
                                         _localPlayer.WeaponsContainer.DefaultWeapon;

               IWeapon weaponToThrow;
               if (inHandIsBareHands)
               {
                  _getWeaponVisitor.Reset();
                  _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault().Accept(_getWeaponVisitor);
                  weaponToThrow = _getWeaponVisitor.Weapon;
               }
               else
               {
                  weaponToThrow = _localPlayer.WeaponsContainer.CurrentWeapon;
               }
               
               // The old weapon leaves the inventory before the new one is taken, freeing the slot
               // that TakeItem needs.
               _localPlayer.Inventory.Weapons.PopItem(weaponToThrow);
               OnThrowItemFromInventory(weaponToThrow.Data);
               _localPlayer.AvatarHittingController.TakeItem(itemData);
               
               // Every weapon whose name matches the taken item becomes current in turn, so the
               // last match in the list is the one left in hand.
               _getWeaponsVisitor.Reset();
               _localPlayer.Inventory.Weapons.Accept(_getWeaponsVisitor);
               IList<IWeapon> weapons = _getWeaponsVisitor.GetWeapons();
               
               foreach (IWeapon weapon in weapons)
               {
                  if (weapon.Name == itemData.Name)
                  {
                     _localPlayer.WeaponsContainer.SetCurrentWeapon(weapon);
                  }
               }
               
               _takeBackpackWindow.Remove(itemData);
               _weaponSelector.SelectWeapon(itemData.Name);

               // The thrown weapon was added to a drop item or a new drop was spawned, so the
               // window is redrawn and the collector restarted from the current area contents.
               IEnumerable<IDropItem> dropItemsInArea =
                  _localPlayer.AvatarHittingController.DropItemsInArea;
               DrawItemsInTakeBackpackWindow(dropItemsInArea);
               _itemsCollector.CollectItemsInArea(dropItemsInArea);
            }
            else
            {
               // Covers non-weapons and weapons that fit into a free slot: the item is taken and
               // its view removed.
               _localPlayer.AvatarHittingController.TakeItem(itemData);
               _takeBackpackWindow.Remove(itemData);
            }
         }
      }

      /// <summary>
      /// Merges the contents of all drop items in range into one list for a single Draw call.
      /// </summary>
      private void DrawItemsInTakeBackpackWindow(IEnumerable<IDropItem> dropItemsInArea)
      {
         List<IInventoryItemData> containsItemsInDropItems = new List<IInventoryItemData>();

         foreach (IDropItem dropItem in dropItemsInArea)
         {
            foreach (IInventoryItemData itemData in dropItem.GetItems())
            {
               containsItemsInDropItems.Add(itemData);
            }
         }
         
         _takeBackpackWindow.Draw(containsItemsInDropItems);
      }

      /// <summary>
      /// When a drop item is in range, the thrown item goes into the first one, both locally and
      /// through the mediator, and an open window shows it at once. Otherwise a new one-item drop
      /// spawns at a free spot near the player, raised by the offset.
      /// </summary>
      private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
      {
         IEnumerable<IDropItem> dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;

         if (_localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount != 0)
         {
            IDropItem dropItem = dropItemsInArea.FirstOrDefault();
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
            Vector3 freePlaceAround = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
            Vector3 createPosition = new Vector3(freePlaceAround.x, 
               freePlaceAround.y + BackpackDropItemYOffset, freePlaceAround.z);
            
            CreateDropItem(new List<IInventoryItemData>(){ thrownItemData }, createPosition);
         }
         
         // After the throw, the backpack is scanned for aid kits, and the HUD button is switched
         // off when none are left.
         _localPlayer.Inventory.Backpack.Accept(_aidKitsVisitor);

         if (_aidKitsVisitor.FreeAidKitsCount == 0)
         {
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
         }
         
         // Set even when the window was not open, so the next entry into a drop area does not open
         // it automatically.
         _isThrownFromBackpack = true;
      }

      private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
      {
         // Serialized items are joined with "#": two items serializing to "A" and "B" give "A#B".
         // The string is passed to the spawner and the new drop item is then sent through the sync
         // manager.
         string itemsInString = string.Join("#", itemsData.Select(i => i.Serialize()));
         IDropItem dropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, itemsInString);
         _dropItemSyncManager.SendCreateItem(dropItem);
      }

      /// <summary>
      /// An empty inventory drops nothing. Otherwise every item is spawned as one backpack at the
      /// player's position, raised by the offset.
      /// </summary>
      private void LocalPlayerOnOnDie(Characters.Avatars.Enums.EHitType hitType, EWeaponType weaponType,
         int damageOwnerId, string weaponName, int[] assits)
      {
         if (_localPlayer.Inventory.ItemsCount != 0)
         {
            IEnumerable<IInventoryItemData> allItemsData = _localPlayer.Inventory.GetAllIInventoryItemData();
            
            Vector3 createDropItemPosition = new Vector3(_localPlayer.Position.x, 
               _localPlayer.Position.y + BackpackDropItemYOffset, _localPlayer.Position.z);
            CreateDropItem(allItemsData, createDropItemPosition);
         }
      }

      /// <summary>
      /// Both the collector and the aid kit controller get their per-frame ticks only from here.
      /// </summary>
      public void CustomUpdate(float deltaTime)
      {
         _itemsCollector.CustomUpdate(deltaTime);
         _aidKitsController.CustomUpdate(deltaTime);
      }
      
      /// <summary>
      /// Removes the death and drop-area handlers added in Initialize and disposes the collector.
      /// </summary>
      public void Dispose()
      {
         _localPlayer.Model.OnDie -= LocalPlayerOnOnDie;
         _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;
         _itemsCollector.Dispose();
      }
   }
}
