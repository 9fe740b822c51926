/*
 * Checks character rules on bots from CharactersRig. Hits go through the HitCollider component and
 * through TakeDamage, and the test checks kill events, assists and statistics. It also covers HP
 * after death and self-hits, a magazine that empties, reloads from backpack ammo and takes in
 * picked-up ammo, and the time-smoothed aim spread. Time moves only when a test sets the rig's
 * manual clock or calls the mediator's CustomUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Behaviors.Dispersion;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Inventory.Structure.Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests.Characters
{
    public class CharacterRulesTests
    {
        [Fact]
        public void BulletHitsKillWithAssistsAndCountStatistics()
        {
            var rig = new CharactersRig();
            var victim = rig.Bot(1001);
            var killer = rig.Bot(1002);
            var helper = rig.Bot(1003);
            var kills = new List<(ICharacter killer, ICharacter killed, ICharacter[] assists, EHitType hit, EWeaponType weapon)>();
            rig.Events.OnKill += (k, d, a, h, w) => kills.Add((k, d, a.ToArray(), h, w));
            var hitCollider = victim.AvatarTransformPoints.GetComponent<HitCollider>();
            var glock = rig.WeaponData.GetWeaponData("Glock");

            // Two hits of 30 from different shooters leave 40 of the victim's 100 HP, so the
            // killer's 50 then finishes it with the helper as assist.
            hitCollider.Hit(killer.Id, glock, 30);
            hitCollider.Hit(helper.Id, glock, 30);
            Assert.Equal(40, victim.Model.Hp);
            Assert.Empty(kills);
            hitCollider.Hit(killer.Id, glock, 50);

            var kill = Assert.Single(kills);
            Assert.Same(killer, kill.killer);
            Assert.Same(victim, kill.killed);
            Assert.Equal(new ICharacter[] { helper }, kill.assists);
            Assert.Equal((EHitType.Normal, EWeaponType.Pistol), (kill.hit, kill.weapon));
            Assert.False(victim.Model.IsLive);
            // Only the killer's kills, the victim's deaths and the helper's assists rise, and the
            // killer's deaths stay at 0.
            Assert.Equal((1, 1, 1), (killer.StatisticContainer.Kills, victim.StatisticContainer.Deaths, helper.StatisticContainer.Assists));
            Assert.Equal(0, killer.StatisticContainer.Deaths);
        }

        [Fact]
        public void DeadCharacterTakesNoMoreDamageAndOwnHitsAreIgnored()
        {
            var rig = new CharactersRig();
            var bot = rig.Bot(1001);
            var hitCollider = bot.AvatarTransformPoints.GetComponent<HitCollider>();

            // A hit carrying the victim's own id leaves its HP at 100.
            hitCollider.Hit(bot.Id, rig.WeaponData.GetWeaponData("AK47"), 30);
            Assert.Equal(100, bot.Model.Hp);

            // 150 damage on 100 HP stops at 0, and a later hit on the dead bot changes nothing.
            bot.Model.TakeDamage(150, EHitType.Headshot, EWeaponType.Rifle, "AK47", 1002);
            bot.Model.TakeDamage(10, EHitType.Normal, EWeaponType.Rifle, "AK47", 1002);
            Assert.Equal(0, bot.Model.Hp);
        }

        [Fact]
        public void MagazineEmptiesTakesAmmoFromInventoryAndReloads()
        {
            var rig = new CharactersRig();
            var bot = rig.Bot(1001);
            var weapon = rig.Arm(bot, "AK47", 40);
            var magazine = weapon.WeaponMagazine;
            // Right after arming with 40 rounds, the counts read 30 and 40.
            Assert.Equal((30, 40), (magazine.BulletCount, magazine.TotalBulletCount));
            rig.Time.Time = 10f;

            for (var i = 0; i < 30; i++)
            {
                Assert.True(weapon.GetShootAvailable());
                weapon.ShotToWeaponDirection();
                // Moving the clock by one cooldown per shot keeps every shot available.
                rig.Time.Time += weapon.WeaponData.Cooldown;
            }

            // After thirty shots a reload has started by itself. The counts read 10 and 10, with
            // 10 rounds left in the backpack.
            Assert.True(magazine.IsReloading);
            Assert.False(weapon.GetShootAvailable());
            Assert.Equal((10, 10), (magazine.BulletCount, magazine.TotalBulletCount));
            Assert.Equal(10, bot.Inventory.Backpack.GetContainsItems().Single(i => i.ItemType == EInventoryItemType.Ammo).Quantity);

            // One mediator update longer than ReloadTime finishes the reload.
            rig.Mediator.CustomUpdate(weapon.WeaponData.ReloadTime + 0.1f);
            Assert.False(magazine.IsReloading);
            Assert.True(weapon.GetShootAvailable());

            // Ammo picked up with rounds left in the magazine waits for a reload.
            var ammo = rig.ItemFactory.CreateItem(bot, EInventoryItemType.Ammo, weapon.WeaponData.BulletName);
            // The new ammo item's quantity is changed by the difference, so it holds exactly 60.
            ammo.Data.ChangeQuantity(60 - ammo.Quantity);
            bot.Inventory.Backpack.PushItem(ammo);
            // TotalBulletCount rises by 60 to 70, the 10 loaded rounds stay, and no reload starts.
            Assert.Equal((10, 70), (magazine.BulletCount, magazine.TotalBulletCount));
            Assert.False(magazine.IsReloading);
        }

        [Fact]
        public void DispersionGrowsWithFastShotsAndRecoversAfterPause()
        {
            var rig = new CharactersRig();
            var data = rig.WeaponData.GetWeaponData("AK47");
            // The dispersion reads the rig's clock and is updated through the mediator, so the
            // pause below advances both.
            var dispersion = new TimeSmoothDipersion(rig.Mediator, rig.Time);
            dispersion.SetWeaponData(data);
            // Before any shot, the spread is zero.
            Assert.Equal(Vector3.zero, dispersion.CalculateDispersion());

            for (var i = 0; i < 10; i++)
            {
                dispersion.Shoot();
                rig.Time.Time += data.Cooldown;
            }

            var spread = dispersion.CalculateDispersion();
            Assert.NotEqual(Vector3.zero, spread);
            // Each axis stays within plus or minus the weapon's Dispersion value.
            Assert.All(new[] { spread.x, spread.y, spread.z }, v => Assert.InRange(v, -data.Dispersion, data.Dispersion));

            // A one-second pause on both the clock and the mediator brings the spread back to
            // exactly zero.
            rig.Time.Time += 1f;
            rig.Mediator.CustomUpdate(1f);
            Assert.Equal(Vector3.zero, dispersion.CalculateDispersion());
        }
    }
}
