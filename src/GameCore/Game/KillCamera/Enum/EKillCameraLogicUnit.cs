/*
 * Lists the logic units that IKillCameraController is keyed by.
 */
namespace GameCore.Game.KillCamera.Enum
{
    public enum EKillCameraLogicUnit
    {
        Show,
        Hide,
        SetKillText,
        SetWeapon
    }
}
