/*
 * Sets up local-player input for the airdrop phase: only movement, aiming and the Escape key that
 * opens the general settings window, with no shooting or weapon bindings.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using General.WindowFSM.Interfaces;
using UnityEngine;

namespace GameCore.Game.InputController.Controllers
{
    public class AirdropInputBuilder : IInputBuilder
    {
        private readonly IInputController _inputController;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        public AirdropInputBuilder(IInputController inputController, IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _windowFsm = windowFsm;
        }
        
        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clears bindings left by any other builder first, so only this reduced set stays
            // active.
            _inputController.UnSubscribeAll();

            _inputController.SubscribeAxis(EInputEvents.MoveAxis, player.AvatarsContainer.AvatarController.InputMoveAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarController.InputAimAxis);
            // AimAxis gets two handlers, so each aim input turns both the avatar and the camera.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, player.AvatarsContainer.AvatarCameraController.SetAimDirection);
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
        }

        public void Dispose()
        {
            
        }
    }
}
