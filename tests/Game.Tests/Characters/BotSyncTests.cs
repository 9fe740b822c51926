using System.Collections.Generic;
using System.Linq;
using Game.Tests.Game;
using Game.Tests.Network;
using GameCore.Enums;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.Implementations;
using GameCore.Game.Characters.Bots.Sync;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Enums;
using MVC;
using GameCore.Game.Enums;
using Network.Interfaces;
using Xunit;

namespace Game.Tests.Characters
{
    public class BotSyncTests
    {
        [Fact]
        public void MasterBotStateReachesTheOtherClientThroughTheEventSystem()
        {
            var network = new PhotonServicesRig();
            var room = network.JoinRemoteRoom(EGameMode.Deathmatch);
            Assert.True(PhotonNetwork.inRoom);

            // The master client (the room's other player): its bots and the sender.
            var master = new CharactersRig(false);
            var masterBots = new BotMediator();
            INetworkEventSystem outgoing = Fake.Of<INetworkEventSystem>(out Fake outgoingFake);
            // LocalPlayerIsMaster returns true so the sender acts as master. Nothing it raises
            // goes out; the calls are only recorded.
            outgoingFake.Return(nameof(INetworkEventSystem.LocalPlayerIsMaster), true);
            var sender = new BotSyncSender(new BotManager(null, null, null, masterBots), master.Storage, outgoing);
            // Send events are bound before the bots are added, so AddBot calls are recorded too
            // and must be filtered out below.
            sender.BindSendEvents();
            var masterBot = master.Bot(1001);
            var masterTarget = master.Bot(1002);
            masterBots.AddBot(masterBot);
            masterBots.AddBot(masterTarget);

            // This client: the same bots as remote ones (their AddBot already handled), and the receiver on the real event system.
            var local = new CharactersRig(false);
            var localBots = new BotMediator();
            var receiver = new BotSyncReceiver(new BotManager(null, null, null, localBots), local.Storage, network.EventSystem,
                null, local.ItemFactory, local.WeaponData);
            receiver.BindReceiveEvents();
            // With isLocal false these bots are remote copies, which the receiver updates.
            var bot = local.Bot(1001, false);
            var target = local.Bot(1002, false);
            localBots.AddBot(bot);
            localBots.AddBot(target);
            var kills = new List<(ICharacter killer, ICharacter killed, EHitType hit)>();
            local.Events.OnKill += (killer, killed, assists, hit, weapon) => kills.Add((killer, killed, hit));

            // Both sides' bots hold a weapon, as deathmatch bots are built; the client's plays its reload when the master's reloads.
            var masterWeapon = master.Arm(masterBot, "AK47", 40);
            var reloads = new RecordingView<EWeaponAnimatorLogicUnit>();
            local.Arm(bot, "AK47", 40).WeaponAnimatorController.Bind(reloads);
            master.Time.Time = 10f;
            masterWeapon.ShotToWeaponDirection();
            // The master's weapon fires once and then reloads, and the client's animator must
            // record exactly one Reload value.
            masterWeapon.WeaponMagazine.Reload();

            masterBot.AiModel.SetTargetCharacter(masterTarget);
            masterBot.AiModel.SetCurrentAiMoveState(EBotAiState.Stopping);
            // 35 damage leaves the master's target at 65 HP, and the client must show the same.
            masterTarget.Model.TakeDamage(35, EHitType.Normal, EWeaponType.Rifle, "AK47", 1001);
            // The sender is updated once after the hit and once after the kill.
            sender.CustomUpdate(0.5f);
            masterBot.Model.TakeDamage(100, EHitType.Headshot, EWeaponType.Rifle, "AK47", 1002);
            sender.CustomUpdate(0.5f);
            // Each recorded call holds the event code and its content. AddBot events are skipped
            // because the client's bots were added directly above.
            foreach (var args in outgoingFake.CallsTo(nameof(INetworkEventSystem.MasterRaiseEvent)).Where(a => (byte)a[0] != ENetworkEvents.AddBot))
            {
                PhotonServicesRig.Server.RaiseEventFrom(room, room.Players[0], (byte)args[0], (IDictionary<byte, object>)args[1]);
            }
            PhotonServicesRig.Frames();

            Assert.Same(target, bot.AiModel.TargetCharacter);
            Assert.Equal(EBotAiState.Stopping, bot.AiModel.CurrentAiMoveState);
            Assert.Equal(65, target.Model.Hp);
            Assert.Single(reloads.ValuesOf(EWeaponAnimatorLogicUnit.Reload));
            Assert.False(bot.Model.IsLive);
            var kill = Assert.Single(kills);
            // The master's kill came with id 1002, so the client reports its own 1002 copy as the
            // killer.
            Assert.Equal((target, bot, EHitType.Headshot), (kill.killer, kill.killed, kill.hit));
        }
    }
}
