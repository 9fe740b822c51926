/*
 * A visitor that keeps only the last weapon it visits and ignores aid kits. Reset sets Weapon to
 * null, so a pass that finds no weapon leaves null.
 */
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Controllers.Visitors
{
	public class GetWeaponVisitor : IInventoryVisitor
	{
		public IWeapon Weapon { get; private set;}

		public void Reset()
		{
			Weapon = null;
		}

		public void VisitWeapon(IWeapon weapon)
		{
			Weapon = weapon;
		}
		
		public void VisitAidKit(IAidKit aidKit)
		{
			
		}
	}
}
