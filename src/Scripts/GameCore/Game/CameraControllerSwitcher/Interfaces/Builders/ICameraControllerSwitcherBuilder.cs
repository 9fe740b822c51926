/*
 * Builds an ICameraControllerSwitcher for a player and its view, with an overload that also takes
 * an airplane controller. The builder itself is disposable.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Landing.Airplane.Interfaces;
using UnityEngine;

namespace Scripts.GameCore.Game.CameraControllerSwitcher.Interfaces.Builders
{
    public interface ICameraControllerSwitcherBuilder : IDisposable
    {
        ICameraControllerSwitcher BuildCameraControllerSwitcher(IPlayer player, GameObject playerView);
        ICameraControllerSwitcher BuildCameraControllerSwitcher(IPlayer player, IAirplaneController airplaneController, GameObject playerView);
    }
}
