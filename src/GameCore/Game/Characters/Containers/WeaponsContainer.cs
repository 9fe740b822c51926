/*
 * Holds a character's default and current weapons and re-raises the current weapon's shot and
 * aim-state events as its own. A switch unhooks and deselects the old weapon, then selects and
 * hooks the new one and stops its aim. It then raises OnChangeCurrentWeapon with the weapon's data
 * name, or an empty string for null. Visibility changes go to the default weapon directly and to
 * the owner's weapons inventory through a visitor, so SetOwner must run first.
 */
using System;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Containers
{
	public class WeaponsContainer : IWeaponsContainer, IDisposable
	{
		public event Action<string> OnChangeCurrentWeapon;
		public event Action<bool> OnChangeAimState;
		public event Action OnCurrentWeaponShot;

		public ICharacter Owner { get; protected set; }
		
		public IWeapon DefaultWeapon { get; private set; }

		public IWeapon CurrentWeapon { get; private set; }

		public bool HasWeapon => CurrentWeapon != null;

		private readonly WeaponSetVisibleVisitor _setVisibleVisitor;

		public WeaponsContainer()
		{
			_setVisibleVisitor = new WeaponSetVisibleVisitor();
		}

		public void SetDefaultWeapon(IWeapon defaultWeapon)
		{
			DefaultWeapon = defaultWeapon;
		}

		/// <summary>
		/// Passing the weapon already current returns early and raises no event; passing null
		/// clears the selection.
		/// </summary>
		public void SetCurrentWeapon(IWeapon weapon)
		{
			if (CurrentWeapon == weapon)
			{
				return;
			}

			if (CurrentWeapon != null)
			{
				CurrentWeapon?.AimBehavior.StopAim();
				CurrentWeapon.SetSelectedState(false);
				// Unhooking the forwarders stops a deselected weapon's shots and aim changes from
				// still reaching this container's listeners.
				CurrentWeapon.OnShot -= OnCurrentWeaponShotInvokator;
				CurrentWeapon.AimBehavior.OnChangeAimState -= OnChangeAimStateInvokator;
			}

			CurrentWeapon = weapon;

			if (CurrentWeapon != null)
			{
				CurrentWeapon = weapon;
				CurrentWeapon.SetSelectedState(true);
				CurrentWeapon.OnShot += OnCurrentWeaponShotInvokator;
				CurrentWeapon.AimBehavior.OnChangeAimState += OnChangeAimStateInvokator;
				// Aim is stopped after the forwarders are hooked, so the new weapon starts out not
				// aiming.
				CurrentWeapon.AimBehavior.StopAim();
			}

			OnChangeCurrentWeapon?.Invoke(weapon == null ? string.Empty : weapon.Data.Name);
		}

		private void OnCurrentWeaponShotInvokator()
		{
			OnCurrentWeaponShot?.Invoke();
		}

		private void OnChangeAimStateInvokator(bool state)
		{
			OnChangeAimState?.Invoke(state);
		}

		public void SetOwner(ICharacter owner)
		{
			Owner = owner;
		}

		public void SetWeaponsVisibleState(bool isVisible)
		{
			if (DefaultWeapon != null)
			{
				DefaultWeapon.SetVisible(isVisible);
			}

			// Accept comes before SetVisible so the visitor acts on this inventory; Owner must be
			// non-null here.
			Owner.Inventory.Weapons.Accept(_setVisibleVisitor);
			_setVisibleVisitor.SetVisible(isVisible);
		}

		public void Dispose()
		{
			// Only the current weapon is disposed here; the default weapon and inventory weapons
			// are left to their owners.
			CurrentWeapon?.Dispose();
			OnChangeCurrentWeapon = null;
			OnCurrentWeaponShot = null;
		}
	}
}
