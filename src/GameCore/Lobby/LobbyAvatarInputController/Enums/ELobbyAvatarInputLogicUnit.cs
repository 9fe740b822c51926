/*
 * Lists the logic units that ILobbyAvatarInputController is keyed by.
 */
namespace GameCore.Lobby.LobbyAvatarInputController.Enums
{
    public enum ELobbyAvatarInputLogicUnit
    {
        SetCurrentSkinModel, SetCurrentSkinWeaponCooldown,
        
        JumpFromView, ShotFromView
    }
}
