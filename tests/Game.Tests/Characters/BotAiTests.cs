/*
 * Drives the bot AI logic by calling CustomUpdate with chosen frame times on bots made by
 * CharactersRig, then reads each bot's AiModel to check targeting, patrolling between spawn points
 * and the survival bot's reaction to an airdrop, a weapon pickup and death. The last test reads
 * the bot aim dispersion table from the shipped JSON. Each test builds its own rig or calls
 * Engine.Reset, so it starts from fresh engine state.
 */
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Bots.AI.Controllers;
using GameCore.Game.Characters.Bots.AI.Enums;
using GameCore.Game.Characters.Bots.BotsDispersionDataProvider.Implementations;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.DropItems.Implementations;
using GameCore.Game.Inventory.Structure.Enums;
using GameCore.Game.SpawnPoints.Controllers;
using General.ResourceProviders;
using UnityEngine;
using Xunit;

namespace Game.Tests.Characters
{
    public class BotAiTests
    {
        [Fact]
        public void ArmedBotLocksLiveTargetInRangeAndLetsItGoWhenItDies()
        {
            var rig = new CharactersRig();
            var bot = rig.Bot(1001);
            rig.Arm(bot, "AK47", 100);
            var target = rig.Bot(1002);
            // The target is moved to (0, 0, 20), and the only patrol point is placed elsewhere at
            // (50, 0, 0).
            target.Model.SetPosition(new Vector3(0, 0, 20));
            var logic = new BotDeathmatchAiLogic(bot, rig.Storage, CharactersRig.Points(new Vector3(50, 0, 0)), rig.UnityApi);

            // Twenty updates of 0.1 s give two seconds of simulated time for the logic to find,
            // lock and aim at the target before the assertions.
            for (var i = 0; i < 20; i++)
            {
                logic.CustomUpdate(0.1f);
            }

            Assert.Same(target, bot.AiModel.TargetCharacter);
            Assert.Equal(EBotAiState.AttacksTarget, bot.AiModel.CurrentAiAimState);
            Assert.True(bot.AiModel.ShotAvaialble);

            // The rig's bots have 100 HP, so 100 damage carrying the bot's id kills the target. A
            // single further update must then drop it and go back to searching.
            target.Model.TakeDamage(100, EHitType.Normal, EWeaponType.Rifle, "AK47", bot.Id);
            logic.CustomUpdate(0.1f);

            Assert.Null(bot.AiModel.TargetCharacter);
            Assert.Equal(EBotAiState.FindsTarget, bot.AiModel.CurrentAiAimState);
        }

        [Fact]
        public void BotMovesBetweenSpawnPointsAndStopsForAWhile()
        {
            var rig = new CharactersRig();
            var bot = rig.Bot(1001);
            var point = new Vector3(50, 0, 0);
            var logic = new BotDeathmatchAiLogic(bot, rig.Storage, CharactersRig.Points(point), rig.UnityApi);

            // One short update picks the only spawn point as the patrol destination.
            logic.CustomUpdate(0.1f);
            Assert.Equal(point, bot.AiModel.TargetPosition);
            Assert.Equal(EBotAiState.Moving, bot.AiModel.CurrentAiMoveState);

            // At most sixteen one-second updates move the bot toward the point 50 units away. The
            // loop ends early once arrival clears TargetPosition.
            for (var i = 0; i < 16 && bot.AiModel.TargetPosition != null; i++)
            {
                logic.CustomUpdate(1f);
            }

            Assert.Equal(EBotAiState.Stopping, bot.AiModel.CurrentAiMoveState);
            // A 1.6 s update ends the pause. The next update sets the same point again, because
            // every spawn point is that one.
            logic.CustomUpdate(1.6f);
            Assert.Equal(EBotAiState.Moving, bot.AiModel.CurrentAiMoveState);
            logic.CustomUpdate(0.1f);
            Assert.Equal(point, bot.AiModel.TargetPosition);
        }

        [Fact]
        public void SurvivalBotWaitsAfterAirdropSeeksAWeaponAndHuntsOnceArmed()
        {
            var rig = new CharactersRig();
            BotSurvivalAiLogic logic = null;
            // The survival logic is created in beforeBuild, so it is attached before BotBuilder
            // builds the bot. The spawn and landing-area providers are real ones over the rig's
            // storage.
            var bot = rig.Bot(1001, true, b => logic = new BotSurvivalAiLogic(b, rig.Storage,
                new SpawnPointProviderPlayerController(rig.Storage), new SpawnPointProviderLandingAreaController(rig.Storage),
                new DropItemMediator(), rig.UnityApi, null));

            // Right after an airdrop, both the move state and the aim state are Nothing.
            bot.AiModel.RaiseOnAirdrop(new Vector3(0, 100, 0));
            Assert.Equal((EBotAiState.Nothing, EBotAiState.Nothing), (bot.AiModel.CurrentAiMoveState, bot.AiModel.CurrentAiAimState));

            // FindWeapon is forced with a target position, and an update must keep that state
            // while the bot is unarmed.
            bot.AiModel.SetCurrentAiMoveState(EBotAiState.FindWeapon);
            bot.AiModel.SetTargetPosition(new Vector3(10, 0, 0));
            logic.CustomUpdate(0.1f);
            Assert.Equal(EBotAiState.FindWeapon, bot.AiModel.CurrentAiMoveState);

            // Pushing the weapon into the inventory, with no SetCurrentWeapon call, must make it
            // current and switch the bot to moving and finding targets.
            var weapon = (IWeapon) rig.ItemFactory.CreateItem(bot, EInventoryItemType.Weapon, "Glock");
            bot.Inventory.Weapons.PushItem(weapon);
            Assert.Same(weapon, bot.WeaponsContainer.CurrentWeapon);
            Assert.Equal((EBotAiState.Moving, EBotAiState.FindsTarget), (bot.AiModel.CurrentAiMoveState, bot.AiModel.CurrentAiAimState));

            // Death from another id's 100 damage resets both states and clears the target
            // position.
            bot.Model.TakeDamage(100, EHitType.Normal, EWeaponType.Pistol, "Glock", 1002);
            Assert.Equal((EBotAiState.Nothing, EBotAiState.Nothing), (bot.AiModel.CurrentAiMoveState, bot.AiModel.CurrentAiAimState));
            Assert.Null(bot.AiModel.TargetPosition);
        }

        [Fact]
        public void BotAimDispersionShrinksWithThePlayersGamesCount()
        {
            // No CharactersRig is built here, so the engine is reset directly.
            Engine.Reset();
            var dispersions = new BotsDispersionDataProvider(new UnityResourceProvider());
            dispersions.LoadData("Jsons/BotsDispersions");

            // The games counts 5, 6 and 21 must give dispersions of 2, 0.8 and 0.4 from the
            // shipped table.
            Assert.Equal(new[] { 2f, 0.8f, 0.4f }, new[] { 5, 6, 21 }.Select(gamesCount => dispersions.GetDispersion(gamesCount)));
        }
    }
}
