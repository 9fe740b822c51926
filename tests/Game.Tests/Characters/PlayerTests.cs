/*
 * Two xunit tests drive the character code through test rigs instead of a live server. The first
 * builds a remote player from a simulated network instantiation, then checks its identity, its
 * default weapon and how its view follows the model. The second runs the aid kit controller over
 * timed updates and checks healing, the HP cap, item use, daily task progress and that later
 * damage leaves the input lock unchanged.
 */
using System.Collections.Generic;
using Game.Tests.Game;
using Game.Tests.Network;
using GameCore.Game.Characters.AidKits.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.AidKits.Views;
using GameCore.Game.Characters.Containers.Builders;
using GameCore.Game.Characters.Player.Controller.Builders;
using GameCore.Game.Characters.Player.Controller.Factories;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Enums;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Shared;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using MVC;
using Network.PhotonCloud;
using UnityEngine;
using Xunit;

namespace Game.Tests.Characters
{
    public class PlayerTests
    {
        [Fact]
        public void RemotePlayerIsBuiltWhenTheNetworkReportsItCreated()
        {
            var network = new PhotonServicesRig();
            var room = network.JoinRemoteRoom(EGameMode.Deathmatch);
            var rig = new CharactersRig(false);
            var builder = new PlayerBuilder(new PlayerFactory(new InventoryFactory()),
                new AvatarsContainerBuilder(new PlayerViewsFactory(null, rig.Storage, rig.Audio), null),
                new WeaponsContainerBuilder(rig.WeaponFactory, rig.Skins, new SharedData()), new PlayerNetworkContainerBuilder(),
                rig.Storage, rig.Mediator, rig.WeaponFactory, null);
            var createdProvider = new GameObject("PlayerCreatedProvider").AddComponent<PhotonPlayerCreatedProvider>();
            // The builder is reached only through this subscription, so rig.Storage gains the
            // player only once the provider reports the instantiation below.
            createdProvider.Subscribe(builder.BuildRemotePlayerNotReturn);

            PhotonServicesRig.Server.InstantiateFrom(room, room.Players[0], "Characters/Players/Soldier", Vector3.zero, Quaternion.identity);
            // Frames runs after the instantiation call, and the storage is inspected only
            // afterwards.
            PhotonServicesRig.Frames();

            var player = Assert.Single(rig.Storage.GetPlayers());
            // The tuple checks three fields in one assertion: the player must not be local, and it
            // must carry the nickname and ID of the room's first player.
            Assert.Equal((false, room.Players[0].NickName, room.Players[0].ID), (player.IsLocal, player.Nickname, player.Id));
            Assert.Equal("Fistattack", player.WeaponsContainer.DefaultWeapon.Name);

            player.Spawn();
            player.Model.SetPosition(new Vector3(1f, 0f, 0f));
            Engine.Tick(0.02f);
            // The model sits at x = 1, but after one 0.02 s tick the view must lie strictly
            // between 0.1 and 0.9. The view therefore has to move partway toward the model rather
            // than stay at 0 or jump to 1.
            Assert.InRange(player.Model.ViewPosition.x, 0.1f, 0.9f);
        }

        [Fact]
        public void AidKitHealsByItsDataUpToItsMaxHp()
        {
            var rig = new CharactersRig();
            var player = new PlayerFactory(new InventoryFactory()).CreatePlayer("Me", true);
            var dailyTasks = Fake.Of<IDailyTasksProgressStorage>(out Fake dailyTasksFake);
            var input = new InputController();
            var controller = new AidKitsController(input, null, dailyTasks, rig.Audio);
            controller.Bind(new GameObject("AidKits").AddComponent<AidKitsView>());
            controller.Initialize(player);
            // Three kits are stacked so that two can be used and one is left for the count check.
            for (var i = 0; i < 3; i++)
            {
                player.Inventory.Backpack.PushItem(rig.ItemFactory.CreateItem(player, EInventoryItemType.AidKit, "Bandage"));
            }

            player.Model.SetHp(40);
            controller.TryToUseAidKit();
            controller.CustomUpdate(2f);
            // Two seconds into the first use the HP is still 40, so the heal is not applied yet.
            Assert.Equal(40, player.Model.Hp);
            controller.CustomUpdate(1.1f);
            // After 3.1 s in total the heal lands all at once, taking HP from 40 to 60.
            Assert.Equal(60, player.Model.Hp);

            controller.TryToUseAidKit();
            controller.CustomUpdate(3.1f);
            // The second kit, with the same data, restores only 15 (60 to 75), because HP stops at
            // the maximum.
            Assert.Equal(75, player.Model.Hp);
            Assert.Equal(1, player.Inventory.Backpack.ItemsCount);
            // Progress is recorded once per use with the HP actually restored, 20 and then 15.
            Assert.Equal(new[] { new object[] { EDailyTasksType.RecoverHpWithAidKitsInBatlleRoyale, 20 },
                new object[] { EDailyTasksType.RecoverHpWithAidKitsInBatlleRoyale, 15 } },
                dailyTasksFake.CallsTo(nameof(IDailyTasksProgressStorage.AddProgress)));

            // After a finished heal, a hit from another player leaves a window's input lock alone.
            input.SetInputLockState(true);
            var lockStates = new List<bool>();
            input.SubscribeChangeLockState(lockStates.Add);
            // Using player.Id + 1 as the attacker makes the hit come from another player; 75 minus
            // 10 gives 65.
            player.Model.TakeDamage(10, EHitType.Normal, EWeaponType.Rifle, "AK47", player.Id + 1);
            Assert.Equal(65, player.Model.Hp);
            // An empty list means the subscriber saw no lock state change at all.
            Assert.Empty(lockStates);
        }
    }
}
