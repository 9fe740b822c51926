/*
 * Declares lobby avatar animation control: playing an EAnimationType, setting a bool state for
 * one, and a weapon change hook.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Lobby.LobbyAvatarAnimationController.Enums;
using MVC.Interfaces;

namespace GameCore.Lobby.LobbyAvatarAnimationController.Interfaces
{
    public interface ILobbyAvatarAnimationController : ILogic<ELobbyAvatarAnimationLogicUnit>
    {
        void OnWeaponChange();
        void PlayAnimation(EAnimationType animationType);
        void SetAnimationState(EAnimationType animationType, bool value);
    }
}
