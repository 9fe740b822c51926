/*
 * Declares a visitor over inventory contents with Reset and one visit method each for IWeapon and
 * IAidKit.
 */
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryVisitor
    {
        void Reset();
        void VisitWeapon(IWeapon weapon);
        void VisitAidKit(IAidKit aidKit);
    }
}
