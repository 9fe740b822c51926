/*
 * Weapon logic units for shots, visibility, hands, the RPC controller, parenting, viewport shot
 * values, effects, reload and destroy. Several share a name with an IWeapon method.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Weapons.Weapon.Enums
{
    public enum EWeaponLogicUnit
    {
        ShotToCameraDirection,
        ShotToWeaponDirection,
        NetworkShot,
        SetLookAtPosition,
        SetVisible,
        SetVisibleHands,
        SetHandsMaterial,
        SetRpcController,
        SetParent,
        SetViewportShotValues,
        GetSpawnBulletPointFromView,
        ShowBloodFx,
        ShowGroundFx,
        Reload,
        Destroy
    }
}
