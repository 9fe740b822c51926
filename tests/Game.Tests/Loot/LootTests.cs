/*
 * Exercises drop items from spawn to pickup, the windows that show and move inventory items,
 * aid-kit use, drop sync between master and client, the death backpack and pooled despawn. Most
 * tests take their services from a LootRig and a bot from its CharactersRig. Windows are driven
 * through their view buttons or through RecordingView binders, and services outside the loot code
 * are Fake objects whose calls are read back with CallsTo. Drops are described by strings of
 * '#'-separated entries whose '&' fields start with the item name and end with its quantity, as
 * the 45 rounds of 5.56mm show. Tests that touch scenes or timing reset Engine first and advance
 * it with Tick.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Tests.Characters;
using Game.Tests.Game;
using Game.Tests.Lobby;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.DropItems.Enums;
using GameCore.Game.DropItems.Implementations;
using GameCore.Game.DropItems.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameRound.Interfaces;
using GameCore.Game.HudController.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Inventory.InventoryWindow.Enums;
using GameCore.Game.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.InventoryOperations.Implementations;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Implementations;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Pool;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.WindowFSM.Interfaces;
using MVC;
using Network.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Collector = GameCore.Game.ItemsCollector.Implementations.ItemsCollector;

namespace Game.Tests.Loot
{
    public class LootTests
    {
        [Fact]
        public void PickedUpItemsReachTheInventoryWithinItsSlots()
        {
            var rig = new LootRig();
            var bot = rig.Characters.Bot(1001);
            var drop = rig.Spawner.CreateAndSpawnDropItem(new Vector3(5, 0, 5),
                "AK47&0&1#AK47&0&1#M4&0&1#Glock&0&1#5.56mm&1&45#Bandage&2&1#Vest&3&1");
            Assert.Same(drop, rig.Mediator.GetDropItemByPosition(new Vector3(5, 0, 5)));

            // GetItems is copied before the loop because Take removes taken items from the drop.
            foreach (var itemData in drop.GetItems().ToList())
            {
                drop.Take(bot, itemData);
            }

            // AK47 and M4 fill the weapon slots; the second AK47 and the Glock are not taken and
            // stay in the drop in their order.
            Assert.Equal(new[] { "AK47", "M4" }, bot.Inventory.Weapons.GetContainsItems().Select(i => i.Name));
            Assert.Equal(45, bot.Inventory.Backpack.GetFirstItem("5.56mm").Quantity);
            Assert.Equal(EInventoryItemType.AidKit, bot.Inventory.Backpack.GetFirstItem("Bandage").ItemType);
            Assert.Equal("Vest", Assert.Single(bot.Inventory.Armor.GetContainsItems()).Name);
            Assert.Equal(new[] { "AK47", "Glock" }, drop.GetItems().Select(i => i.Name));
        }

        [Fact]
        public void CollectorTakesAllThatFitsWhileTheWindowTakesOnlyTheSelected()
        {
            // The take window view comes from a registered scene that is loaded and ticked once,
            // so FindObjectOfType can find it.
            Engine.Reset();
            SceneManager.RegisterScene("Loot", typeof(TakeBackpackWindowView));
            SceneManager.LoadScene("Loot");
            Engine.Tick(0f);
            var rig = new LootRig(new CharactersRig(false));
            var bot = rig.Characters.Bot(1001);
            var drop = rig.Spawner.CreateAndSpawnDropItem(new Vector3(1, 0, 1),
                "Glock&0&1#M4&0&1#AK47&0&1#9mm&1&30#5.56mm&1&60#7.62mm&1&60#Bandage&2&1");
            var view = Object.FindObjectOfType<TakeBackpackWindowView>();
            var window = new TakeBackpackWindowController(rig.Pool, Fake.Of<IWindowFSM<EGameWindowType>>());
            window.Bind(view);
            window.Initialize(bot.Inventory);
            var taken = new List<string>();
            // The handler records each selected name, takes the item into the bot and removes it
            // from the window; it loops over a copy of the given items.
            window.SetOnTakeSelectedItems(items =>
            {
                foreach (var itemData in items.ToList())
                {
                    taken.Add(itemData.Name);
                    drop.Take(bot, itemData);
                    window.Remove(itemData);
                }
            });
            window.Show();
            window.Draw(drop.GetItems());

            var m4 = Object.FindObjectsOfType<TakeBackpackItemView>().Single(v => v.Name == "M4");
            // Only M4 is selected before take is pressed, so only M4 moves and the drop goes from
            // 7 entries to 6.
            LobbyRig.Get<Button>(m4, "_selectItemButton").onClick.Invoke();
            LobbyRig.Get<Button>(view, "_takeButton").onClick.Invoke();
            Assert.Equal(new[] { "M4" }, taken);
            Assert.Equal(6, drop.Count);

            // The collector takes items through OnAutoTakeItem over several updates until it
            // raises OnEndTakeItems; the loop allows at most ten updates of 0.3 s.
            var collector = new Collector(bot.Inventory, rig.Characters.WeaponData, window);
            collector.OnAutoTakeItem += itemData => drop.Take(bot, itemData);
            var ended = false;
            collector.OnEndTakeItems += () => ended = true;
            collector.CollectItemsInArea(new[] { drop });
            for (var i = 0; i < 10 && !ended; i++)
            {
                collector.CustomUpdate(0.3f);
            }

            Assert.True(ended);
            // The collector took AK47 beside M4 and the 5.56mm, 7.62mm and bandage, leaving the
            // Glock and 9mm, and the window now lists only those two; backpack names are sorted
            // since their order isn't checked.
            Assert.Equal(new[] { "M4", "AK47" }, bot.Inventory.Weapons.GetContainsItems().Select(i => i.Name));
            Assert.Equal(new[] { "5.56mm", "7.62mm", "Bandage" }, bot.Inventory.Backpack.GetContainsItems().Select(i => i.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Glock", "9mm" }, drop.GetItems().Select(i => i.Name));
            Assert.Equal(new[] { "9mm", "Glock" }, Object.FindObjectsOfType<TakeBackpackItemView>().Select(v => v.Name).OrderBy(n => n));
        }

        [Fact]
        public void InventoryWindowShowsGroupsDropsItemsAndKeepsTheOtherWeaponSlot()
        {
            var rig = new LootRig();
            var bot = rig.Characters.Bot(1001);
            var items = rig.Characters.ItemFactory;
            // Each RecordingView records the values sent to it per logic unit; the listener
            // answers InitializeView by handing the window the backpack and weapon group views.
            var window = new InventoryWindowController(rig.Pool, Fake.Of<IWindowFSM<EGameWindowType>>());
            var windowView = new RecordingView<EInventoryWindowLogicUnit>();
            var backpackView = new RecordingView<EInventoryGroupWindowLogicUnit>();
            var weaponView = new RecordingView<EInventoryGroupWeaponWindowLogicUnit>();
            window.Bind(windowView);
            windowView.Binder.AddListenerObject(EInventoryWindowLogicUnit.InitializeView, _ =>
            {
                windowView.Binder.InvokeEvent(EInventoryWindowLogicUnit.SetBackpackGroupView, backpackView);
                windowView.Binder.InvokeEvent(EInventoryWindowLogicUnit.SetWeaponGroupView, weaponView);
            });
            var thrown = new List<string>();
            window.SetOnThrowCallback(itemData => thrown.Add(itemData.Name));
            window.Initialize(bot.Inventory);

            bot.Inventory.Weapons.PushItem(items.CreateItem(bot, EInventoryItemType.Weapon, "AK47"));
            bot.Inventory.Weapons.PushItem(items.CreateItem(bot, EInventoryItemType.Weapon, "M4"));
            var ammo = items.CreateItem(bot, EInventoryItemType.Ammo, "7.62mm");
            bot.Inventory.Backpack.PushItem(ammo);
            // A push into the backpack reaches the view as one Add carrying the item's data, and
            // the capacity text becomes "1/30".
            Assert.Equal(new object[] { ammo.Data }, backpackView.ValuesOf(EInventoryGroupWindowLogicUnit.Add));
            Assert.Equal("1/30", windowView.ValuesOf(EInventoryWindowLogicUnit.UpdateBackbackCapacity).Last());

            // Removing AK47 from the view and then pushing the Glock gives slots Glock, M4: the
            // Glock takes the freed first slot and M4 keeps the second.
            weaponView.Binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, "AK47");
            bot.Inventory.Weapons.PushItem(items.CreateItem(bot, EInventoryItemType.Weapon, "Glock"));
            var slots = (IList<IWeapon>)weaponView.ValuesOf(EInventoryGroupWeaponWindowLogicUnit.SetWeapons).Last();
            Assert.Equal(new[] { "Glock", "M4" }, slots.Select(w => w.Name));

            // Throwing the ammo from the view reaches the throw callback after the AK47, empties
            // the backpack, sends Remove and sets capacity back to "0/30".
            backpackView.Binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ThrowItemFromView, ammo.Data);
            Assert.Equal(new[] { "AK47", "7.62mm" }, thrown);
            Assert.Empty(bot.Inventory.Backpack.GetContainsItems());
            Assert.Equal(new object[] { ammo.Data }, backpackView.ValuesOf(EInventoryGroupWindowLogicUnit.Remove));
            Assert.Equal("0/30", windowView.ValuesOf(EInventoryWindowLogicUnit.UpdateBackbackCapacity).Last());
        }

        [Fact]
        public void AidKitIsUsedOneAtATimeThroughItsVisitor()
        {
            var rig = new LootRig();
            var bot = rig.Characters.Bot(1001);
            var items = rig.Characters.ItemFactory;
            bot.Inventory.Backpack.PushItem(items.CreateItem(bot, EInventoryItemType.Ammo, "9mm"));
            bot.Inventory.Backpack.PushItem(items.CreateItem(bot, EInventoryItemType.AidKit, "Bandage"));
            bot.Inventory.Backpack.PushItem(items.CreateItem(bot, EInventoryItemType.AidKit, "FirstAidKit"));
            var visitor = new AidKitsVisitor();
            // The visitor counts only aid kits, so the 9mm ammo leaves the count at 2.
            bot.Inventory.Backpack.Accept(visitor);
            Assert.Equal(2, visitor.FreeAidKitsCount);

            (int, int, float)? restored = null;
            // The first use returns the Bandage; a second use while it runs returns null, and one
            // free kit is left.
            IAidKit used = visitor.TryToUseAidKit((hp, maxHp, time) => restored = (hp, maxHp, time));
            Assert.Equal("Bandage", used.Name);
            Assert.Null(visitor.TryToUseAidKit((hp, maxHp, time) => { }));
            Assert.Equal(1, visitor.FreeAidKitsCount);

            // The restore callback waits: nothing after 2 s, then after 3.5 s in total it gets
            // (20, 75, 0).
            visitor.CustomUpdate(2f);
            Assert.Null(restored);
            visitor.CustomUpdate(1.5f);
            Assert.Equal((20, 75, 0f), restored);
        }

        [Fact]
        public void DropItemsStayInStepBetweenMasterAndClient()
        {
            // One Peers instance gives both sync managers the same room properties and event
            // relay, and the client rig shares the master's characters.
            var peers = new Peers();
            var master = new LootRig();
            var client = new LootRig(master.Characters);
            var (masterProperties, masterEvents) = peers.Join(true);
            var (clientProperties, clientEvents) = peers.Join(false);
            new DropItemSyncManager(master.Factory, master.Mediator, masterProperties, masterEvents).Initialize();
            var clientSync = new DropItemSyncManager(client.Factory, client.Mediator, clientProperties, clientEvents);
            clientSync.Initialize();

            master.Spawner.CreateAndSpawnDropItem(new Vector3(1, 0, 2), "AK47&0&1#7.62mm&1&60");
            master.Spawner.CreateAndSpawnDropItem(new Vector3(3, 0, 4), "Glock&0&1");
            // RaiseOnItemsCreated publishes the master's two drops; the client then holds both,
            // with the same value string and type WeaponBackpackStart.
            master.Mediator.RaiseOnItemsCreated();
            Assert.Equal(2, client.Mediator.Count);
            var onClient = client.Mediator.GetDropItemByPosition(new Vector3(1, 0, 2));
            Assert.Equal(("AK47&0&1#7.62mm&1&60", EDropItemType.WeaponBackpackStart), (onClient.Value, onClient.ItemType));

            var death = client.Spawner.CreateAndSpawnDropItem(new Vector3(5, 0, 6), "M4&0&1");
            // A drop spawned on the client and sent with SendCreateItem appears on the master with
            // type WeaponBackpackPlayer.
            clientSync.SendCreateItem(death);
            var deathOnMaster = master.Mediator.GetDropItemByPosition(new Vector3(5, 0, 6));
            Assert.Equal(("M4&0&1", EDropItemType.WeaponBackpackPlayer), (deathOnMaster.Value, deathOnMaster.ItemType));

            var bandage = new InventoryItemData("Bandage&2&1");
            // Each change is applied to the drop and then reported to its mediator, which the sync
            // forwards: the bandage added on the client shows on the master, and the ammo removed
            // on the master is gone on the client.
            onClient.AddInnerItem(bandage);
            client.Mediator.AddInnerItem(onClient, bandage);
            var onMaster = master.Mediator.GetDropItemByPosition(new Vector3(1, 0, 2));
            Assert.Equal(new[] { "AK47", "7.62mm", "Bandage" }, onMaster.GetItems().Select(i => i.Name));
            var ammo = onMaster.GetItems().Single(i => i.Name == "7.62mm");
            onMaster.RemoveInnerItem(ammo);
            master.Mediator.RemoveInnerItem(onMaster, ammo);
            Assert.Equal(new[] { "AK47", "Bandage" }, onClient.GetItems().Select(i => i.Name));

            // Destroying a drop on the client removes it on the master, leaving two drops on each
            // side.
            client.Mediator.GetDropItemByPosition(new Vector3(3, 0, 4)).Destroy();
            Assert.Null(master.Mediator.GetDropItemByPosition(new Vector3(3, 0, 4)));
            Assert.Equal((2, 2), (master.Mediator.Count, client.Mediator.Count));

            // An item added on the client to a drop the master doesn't have (taken there meanwhile) is let go.
            var notOnMaster = client.Spawner.CreateAndSpawnDropItem(new Vector3(7, 0, 8), "Glock&0&1");
            client.Mediator.AddInnerItem(notOnMaster, bandage);
            Assert.Null(master.Mediator.GetDropItemByPosition(new Vector3(7, 0, 8)));
        }

        [Fact]
        public void DeadPlayersBackpackDropsAndABackpackInReachOpensTheTakeWindow()
        {
            var rig = new LootRig();
            var bot = rig.Characters.Bot(1001);
            bot.Inventory.Weapons.PushItem(rig.Characters.ItemFactory.CreateItem(bot, EInventoryItemType.Weapon, "UMP"));
            // The player is a Fake whose inventory is the bot's and whose position is (7, 0, 7);
            // its model reports being alive.
            var player = Fake.Of<IPlayer>(out var playerFake);
            var hitting = Fake.Of<GameCore.Game.Characters.Avatars.Interfaces.IAvatarHittingController>(out var hittingFake);
            playerFake.Return("Inventory", bot.Inventory).Return("Position", new Vector3(7, 0, 7)).Return("AvatarHittingController", hitting);
            Fake.Of(player.AvatarsContainer).Return("AvatarHittingController", hitting);
            Fake.Of(player.Model).Return("IsLive", true);
            // A container with the rig's real spawner and mediator and Fakes for the rest, from
            // which InventoryOperations takes its services for the player.
            var container = new Zenject.DiContainer();
            container.Bind<IDropItemSpawner>().FromInstance(rig.Spawner);
            container.Bind<IDropItemMediator>().FromInstance(rig.Mediator);
            container.Bind<IDropItemSyncManager>().FromInstance(Fake.Of<IDropItemSyncManager>(out var sync));
            container.Bind<ITakeBackpackWindowController>().FromInstance(Fake.Of<ITakeBackpackWindowController>(out var takeWindow));
            container.Bind<IWindowFSM<EGameWindowType>>().FromInstance(Fake.Of<IWindowFSM<EGameWindowType>>(out var windows));
            container.Bind<IDailyTasksProgressStorage>().FromInstance(Fake.Of<IDailyTasksProgressStorage>(out var dailyTasks));
            container.Bind<IHudController>().FromInstance(Fake.Of<IHudController>());
            container.Bind<IWeaponSelector>().FromInstance(Fake.Of<IWeaponSelector>());
            container.Bind<INetworkProperties>().FromInstance(Fake.Of<INetworkProperties>());
            container.Bind<IAidKitsController>().FromInstance(Fake.Of<IAidKitsController>());
            container.Bind<IGameRoundLandingAreaController>().FromInstance(Fake.Of<IGameRoundLandingAreaController>());
            container.Bind<IInventoryWindow>().FromInstance(Fake.Of<IInventoryWindow>());
            container.Bind<IWeaponDataProvider>().FromInstance(rig.Characters.WeaponData);
            new InventoryOperations(container).Initialize(player);

            // On death the backpack is dropped at (7, 1.15, 7), the player position raised by
            // 1.15, holding the UMP as a player backpack, and SendCreateItem is called once with
            // it.
            Fake.Of(player.Model).Raise("OnDie", EHitType.Normal, EWeaponType.Rifle, 2, "AK47", new int[0]);
            var backpack = rig.Mediator.GetDropItemByPosition(new Vector3(7, 1.15f, 7));
            Assert.Equal(("UMP&0&1", EDropItemType.WeaponBackpackPlayer), (backpack.Value, backpack.ItemType));
            Assert.Same(backpack, Assert.Single(sync.CallsTo("SendCreateItem"))[0]);

            // With one drop in reach, entering its area advances the window FSM to
            // TakeBackpackWindow, draws the UMP and adds 1 progress to OpenPlayerDropItem.
            hittingFake.Return("DropItemsInAreaCount", 1).Return("DropItemsInArea", new IDropItem[] { backpack });
            hittingFake.Raise("OnDropItemsArea", true);
            Assert.Equal(EGameWindowType.TakeBackpackWindow, windows.CallsTo("Advance").Single()[0]);
            Assert.Equal(new[] { "UMP" }, ((IEnumerable<IInventoryItemData>)takeWindow.CallsTo("Draw").Single()[0]).Select(i => i.Name));
            Assert.Equal(new object[] { EDailyTasksType.OpenPlayerDropItem, 1 }, dailyTasks.CallsTo("AddProgress").Single());
        }

        [Fact]
        public void PoolSpawnsAndDespawnsByTime()
        {
            Engine.Reset();
            var pool = new PoolWrapper();
            var parent = new GameObject("Parent").transform;
            // Spawn sets the given position and parent on the pooled object.
            var backpack = pool.Spawn("BackpackDropItemGold", new Vector3(1, 2, 3), parent);
            Assert.Equal((new Vector3(1, 2, 3), parent), (backpack.transform.position, backpack.transform.parent));
            var despawner = backpack.AddComponent<DespawnByTimeComponent>();
            // The timer is set after one tick; the object is still active 0.5 s later and inactive
            // after two more ticks, 1.2 s past setting it.
            Engine.Tick(0.1f);
            despawner.InitDespawnByTime(1f);

            Engine.Tick(0.5f);
            Assert.True(backpack.activeSelf);
            Engine.Tick(0.6f);
            Engine.Tick(0.1f);
            Assert.False(backpack.activeSelf);
        }
    }
}
