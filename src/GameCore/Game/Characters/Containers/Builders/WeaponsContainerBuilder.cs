/*
 * Links a player's weapons to networked player properties, using the "Weapons" and "CurrentWeapon"
 * keys on both sides. For the local player, every change of current weapon publishes its name.
 * Every add to or removal from the weapons inventory republishes the whole list as one ';'-joined
 * string of serialized item data. For remote players, the same keys are watched: the inventory is
 * reconciled against the received list, and the current weapon is looked up by the received name.
 * Each change, and each spawn, ends with the shared visitor calling Accept and then
 * UpdateWeaponsStates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.SkinsDataProvider.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Containers.Builders
{
	public class WeaponsContainerBuilder : IWeaponsContainerBuilder
	{
		/// <summary>
		/// Both key names must match between the local publishing side and the remote subscribing
		/// side, or remote copies never update.
		/// </summary>
		private const string WeaponsPropName = "Weapons";
		private const string CurrentWeaponPropName = "CurrentWeapon";

		private readonly IWeaponFactory _weaponFactory;
		private readonly ISkinsDataProvider _skinsDataProvider;
		private readonly Shared.SharedData _sharedData;
		/// <summary>
		/// One visitor instance serves every remote player built here; each use calls Accept on an
		/// inventory immediately before UpdateWeaponsStates.
		/// </summary>
		private readonly WeaponThirdPersonCameraVisitor _weaponVisitorRemotePlayers;

		public WeaponsContainerBuilder(IWeaponFactory weaponFactory, ISkinsDataProvider skinsDataProvider, Shared.SharedData sharedData)
		{
			_weaponFactory = weaponFactory;
			_skinsDataProvider = skinsDataProvider;
			_sharedData = sharedData;
			_weaponVisitorRemotePlayers = new WeaponThirdPersonCameraVisitor(Vector2.zero);
		}

		public void BuildLocalPlayerWeapons(IPlayer owner)
		{
			// The hands material is reapplied from the current skin on every switch; a null
			// current weapon only publishes the name.
			owner.WeaponsContainer.OnChangeCurrentWeapon += weaponKey =>
			{
				owner.NetworkContainer.NetworkPlayerProperties.SetProperty(CurrentWeaponPropName, weaponKey);
				if (owner.WeaponsContainer.CurrentWeapon != null)
				{
					Material hands = _skinsDataProvider.GetMaterilHands(_sharedData.SkinName);
					owner.WeaponsContainer.CurrentWeapon.SetHandsMaterial(hands);
				}
			};
			// One handler serves both add and remove and always sends the full list, so receivers
			// see a complete snapshot; for example, items serializing to "a" and "b" become "a;b".
			Action<IInventoryItem> action = item =>
			{
				IEnumerable<string> weaponsInventory = owner.Inventory.Weapons.GetContainsItems()
					.Select(i => i.Data.Serialize());
				string weapons = string.Join(";", weaponsInventory);

				owner.NetworkContainer.NetworkPlayerProperties.SetProperty(WeaponsPropName, weapons);
			};
			owner.Inventory.Weapons.OnAddItem += action;
			owner.Inventory.Weapons.OnRemoveItem += action;
		}

		public void BuildRemotePlayerWeapons(IPlayer owner)
		{
			SubscribeChangeWeapons(owner);
			SubscribeChangeCurrentWeapon(owner);
			owner.OnSpawn += () =>
			{
				owner.Inventory.Weapons.Accept(_weaponVisitorRemotePlayers);
				_weaponVisitorRemotePlayers.UpdateWeaponsStates();
			};
		}

		private void SubscribeChangeWeapons(IPlayer owner)
		{
			// An empty or missing string clears the whole inventory. Otherwise the inventory is
			// reconciled: weapons absent from the list are removed first, then missing ones are
			// created through the factory.
			owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(WeaponsPropName, () =>
			{
				var weaponsData = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(WeaponsPropName) as string;

				if (!string.IsNullOrEmpty(weaponsData))
				{
					IEnumerable<InventoryItemData> weapons = weaponsData.Split(';')
						.Select(s => new InventoryItemData(s));

					// Snapshot to a list because PopItem changes the inventory while it is being
					// iterated.
					List<IInventoryItem> currentWeapons = owner.Inventory.Weapons.GetContainsItems()
						.ToList();

					foreach (IInventoryItem item in currentWeapons)
					{
						if (weapons.All(i => i.Name != item.Name))
						{
							owner.Inventory.Weapons.PopItem(item);
						}
					}

					foreach (InventoryItemData weapon in weapons)
					{
						// Entries whose parsed name is empty are skipped, so an empty segment such
						// as the middle of "a;;b" creates nothing.
						if (string.IsNullOrEmpty(weapon.Name))
						{
							continue;
						}

						// Creating only when no item of that name exists means a repeated name, as
						// in "a;a", yields a single weapon.
						if (owner.Inventory.Weapons.GetFirstItem(weapon.Name) == null)
						{
							IWeapon createWeapon = _weaponFactory.CreateWeapon(weapon.Name, owner);
							owner.Inventory.Weapons.PushItem(createWeapon);
						}
					}

					owner.Inventory.Weapons.Accept(_weaponVisitorRemotePlayers);
					_weaponVisitorRemotePlayers.UpdateWeaponsStates();
				}
				else
				{
					owner.Inventory.Weapons.RemoveAll();
				}

				// Remote players never show default-weapon hands, so they are hidden again after
				// every inventory update.
				IWeapon weaponsContainerDefaultWeapon = owner.WeaponsContainer.DefaultWeapon;
				weaponsContainerDefaultWeapon?.SetVisibleHands(false);
			});
		}

		private void SubscribeChangeCurrentWeapon(IPlayer owner)
		{
			owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(CurrentWeaponPropName, () =>
			{
				var weaponKey = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(CurrentWeaponPropName) as string;
				// A key equal to the default weapon's name selects the default weapon. Any other
				// key is looked up in the inventory, and an unknown name yields null, which clears
				// the current weapon.
				if (weaponKey == owner.WeaponsContainer?.DefaultWeapon?.Name)
				{
					owner.WeaponsContainer.SetCurrentWeapon(owner.WeaponsContainer.DefaultWeapon);
				}
				else
				{
					IInventoryItem weapon = owner.Inventory.Weapons.GetFirstItem(weaponKey);
					owner.WeaponsContainer.SetCurrentWeapon(weapon as IWeapon);
				}
				owner.Inventory.Weapons.Accept(_weaponVisitorRemotePlayers);
				_weaponVisitorRemotePlayers.UpdateWeaponsStates();
				owner.AvatarsContainer.AvatarAnimationController.OnWeaponChange();

				IWeapon weaponsContainerDefaultWeapon = owner.WeaponsContainer.DefaultWeapon;
				weaponsContainerDefaultWeapon?.SetVisibleHands(false);
			});
		}
	}
}
