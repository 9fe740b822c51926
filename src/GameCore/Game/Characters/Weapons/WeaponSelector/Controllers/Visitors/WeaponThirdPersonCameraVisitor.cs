/*
 * A visitor that collects weapons first, then UpdateWeaponsStates arranges them for the
 * third-person camera. The selected weapon goes to the third-person pivot with its animator on and
 * the viewport shot values set. Unselected pistols go to the side point, and other unselected
 * weapons go to the back point with their animators off. Every weapon is made visible with its
 * hands hidden. The back-weapon check then hides extras, so at most one unselected non-pistol
 * stays visible. Reset must clear the list between passes.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Enums;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;
using IWeapon = GameCore.Game.Characters.Weapons.Weapon.Interfaces.IWeapon;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors
{
	public class WeaponThirdPersonCameraVisitor : IInventoryVisitor
	{
		private Vector2 _viewportValues;
		private IList<IWeapon> _weapons;

		public WeaponThirdPersonCameraVisitor(Vector2 viewportValues)
		{
			_viewportValues = viewportValues;
			_weapons = new List<IWeapon>();
		}

		public void VisitWeapon(IWeapon weapon)
		{
			_weapons.Add(weapon);
		}

		public void UpdateWeaponsStates()
		{
			foreach (var weapon in _weapons)
			{
				if (weapon.Selected)
				{
					weapon.SetParent(weapon.Owner.AvatarTransformPoints.ThirdPersonWeaponPivot);
					weapon.WeaponAnimatorController.SetActive(true);
					weapon.SetViewportShotValues(_viewportValues);
				}
				else
				{
					if (weapon.WeaponData.WeaponType == EWeaponType.Pistol)
					{
						weapon.SetParent(weapon.Owner.AvatarTransformPoints.ThirdPersonSideWeaponPoint);
					}
					else
					{
						weapon.SetParent(weapon.Owner.AvatarTransformPoints.ThirdPersonBackWeaponPoint);
					}
						
					weapon.WeaponAnimatorController.SetActive(false);
				}
						
				weapon.SetVisible(true);
				weapon.SetVisibleHands(false);

				// The check runs after each weapon, not once at the end. Example: unselected
				// rifles A then B, both visible. On A's turn the count is 2, so A, first in list
				// order, is hidden. On B's turn B is re-shown, and only B remains on the back.
				CheckAndSetBackWeaponsVisible();
			}
		}

		private void CheckAndSetBackWeaponsVisible()
		{
			// Pistols and the selected weapon are excluded, so only weapons placed on the back are
			// counted.
			var countVisibleWeapons = _weapons.Count(w => w.WeaponData.WeaponType != EWeaponType.Pistol
																		 && w.Selected == false
																		 && w.Visible);

			if (countVisibleWeapons > 1)
			{
				// FirstOrDefault follows list order, which is the visit order, so the earliest
				// visible back weapon is the one hidden.
				_weapons.FirstOrDefault(w => w.WeaponData.WeaponType != EWeaponType.Pistol && w.Selected == false && w.Visible)?.SetVisible(false);
			}
		}

		public void Reset()
		{
			_weapons.Clear();
		}
		
		public void VisitAidKit(IAidKit aidKit)
		{
			
		}
	}
}
