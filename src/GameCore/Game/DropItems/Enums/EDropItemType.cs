/*
 * Two drop item kinds, which IDropItemMediator.GetCountByType counts separately.
 */
namespace GameCore.Game.DropItems.Enums
{
    public enum EDropItemType
    {
        WeaponBackpackStart,
        WeaponBackpackPlayer
    }
}
