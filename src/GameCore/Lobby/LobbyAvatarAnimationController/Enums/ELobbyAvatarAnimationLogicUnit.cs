/*
 * Lists the logic units that ILobbyAvatarAnimationController is keyed by.
 */
namespace GameCore.Lobby.LobbyAvatarAnimationController.Enums
{
    public enum ELobbyAvatarAnimationLogicUnit
    {
        OnWeaponChange, SetAnimationState, PlayAnimation
    }
}
