/*
 * Forwards avatar animation commands to the bound lobby avatar animation view as binder events and
 * keeps no animation state of its own. BinderInitialize must have run before any of its calls.
 */
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Lobby.LobbyAvatarAnimationController.Enums;
using GameCore.Lobby.LobbyAvatarAnimationController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Lobby.LobbyAvatarAnimationController.Controllers
{
    public class LobbyAvatarAnimationController :  ILobbyAvatarAnimationController
    {
        private IBinder<ELobbyAvatarAnimationLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.OnWeaponChange, null);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }

        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // The event carries one object, so the animation type and flag are packed into a pair
            // that the view unboxes.
            var animationState = new KeyValuePair<EAnimationType, bool>(animationType, value);
            
            _binder.InvokeEvent(ELobbyAvatarAnimationLogicUnit.SetAnimationState, animationState);
        }
    }
}
