/*
 * A visitor that arranges weapons for the first-person camera in a single visit. The selected
 * weapon is shown with its hands, parented to the owner's first-person pivot, animated and given
 * the viewport shot values. Every other weapon is moved to the third-person back point, its
 * animator and hands are turned off, and it is hidden. It stores nothing between visits, so Reset
 * has nothing to clear.
 */
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors
{
	public class WeaponFirstPersonCameraVisitor : IInventoryVisitor
	{
		private Vector2 _viewportValues;

		public WeaponFirstPersonCameraVisitor(Vector2 viewportValues)
		{
			_viewportValues = viewportValues;
		}

		public void VisitWeapon(IWeapon weapon)
		{
			if (weapon.Selected)
			{
				weapon.SetVisible(true);
				weapon.SetVisibleHands(true);
				weapon.SetParent(weapon.Owner.AvatarTransformPoints.FirstPersonWeaponPivot);
				weapon.WeaponAnimatorController.SetActive(true);
				weapon.SetViewportShotValues(_viewportValues);
			}
			else
			{
				weapon.SetParent(weapon.Owner.AvatarTransformPoints.ThirdPersonBackWeaponPoint);
				weapon.WeaponAnimatorController.SetActive(false);
				weapon.SetVisibleHands(false);
				weapon.SetVisible(false);
			}
		}

		public void Reset()
		{
			
		}
		
		public void VisitAidKit(IAidKit aidKit)
		{
			
		}
	}
}
