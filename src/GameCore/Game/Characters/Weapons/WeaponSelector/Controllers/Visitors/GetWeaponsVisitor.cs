/*
 * A visitor that collects every visited weapon and skips aid kits. GetWeapons returns the internal
 * list itself, so a later Reset or visit changes what callers hold. Call Reset before each pass,
 * or weapons from earlier passes remain and duplicates build up.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors
{
	public class GetWeaponsVisitor : IInventoryVisitor
	{
		private readonly IList<IWeapon> _weapons;

		public GetWeaponsVisitor()
		{
			_weapons = new List<IWeapon>();
		}

		public void Reset()
		{
			_weapons.Clear();
		}

		public IList<IWeapon> GetWeapons()
		{
			return _weapons;
		}

		public void VisitWeapon(IWeapon weapon)
		{
			_weapons.Add(weapon);
		}

		public void VisitAidKit(IAidKit aidKit)
		{
			
		}
	}
}
