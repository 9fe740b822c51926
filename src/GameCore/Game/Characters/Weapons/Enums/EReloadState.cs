/*
 * The two reload phases reported by IWeaponMagazine.OnReload.
 */
namespace GameCore.Game.Characters.Weapons.Enums
{
    public enum EReloadState
    {
        Start,
        Done
    }
}
