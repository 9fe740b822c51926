/*
 * Declares no members; implementing it adds only the type name.
 */
namespace GameCore.Game.Characters.Armor.Interfaces
{
    public interface IArmorController
    {
    }
}
