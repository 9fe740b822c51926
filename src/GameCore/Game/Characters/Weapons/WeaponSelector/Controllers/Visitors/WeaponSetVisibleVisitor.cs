/*
 * A two-phase visitor. Visiting only records weapons, and SetVisible later shows or hides all
 * recorded weapons at once. Aid kits are ignored. Reset clears the list; without it, repeated
 * passes keep earlier weapons and add duplicates.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors
{
	public class WeaponSetVisibleVisitor : IInventoryVisitor
	{
		private readonly IList<IWeapon> _weapons;

		public WeaponSetVisibleVisitor()
		{
			_weapons = new List<IWeapon>();
		}

		public void Reset()
		{
			_weapons.Clear();
		}

		public void VisitWeapon(IWeapon weapon)
		{
			_weapons.Add(weapon);
		}

		public void SetVisible(bool isVisible)
		{
			foreach (var weapon in _weapons)
			{
				weapon.SetVisible(isVisible);
			}
		}
		
		public void VisitAidKit(IAidKit aidKit)
		{
			
		}
	}
}
