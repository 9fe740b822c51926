/*
 * Prepares input for the landing phase on the shared input controller. It clears every existing
 * subscription, then routes the aim axis to the airplane camera and the Escape button to the
 * general settings window.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using General.WindowFSM.Interfaces;
using UnityEngine;

namespace GameCore.Game.InputController.Controllers
{
    public class LandingInputBuilder : IInputBuilder
    {
        private readonly IInputController _inputController;
        private readonly IAirplaneController _airplaneController;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;
        public LandingInputBuilder(IInputController inputController, IAirplaneController airplaneController, IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _airplaneController = airplaneController;
            _windowFsm = windowFsm;
        }
        
        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clearing first stops handlers from the previous phase firing alongside the landing
            // ones.
            _inputController.UnSubscribeAll();

            // Aim values arrive already multiplied by the controller's sensitivity.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, _airplaneController.AirplaneCameraController.SetAimDirection);
            _inputController.SubscribeButtons(EInputEvents.EscButton, () => { _windowFsm.Advance(EGameWindowType.SettingsGeneral); });
        }

        public void Dispose()
        {
        }
    }
}
