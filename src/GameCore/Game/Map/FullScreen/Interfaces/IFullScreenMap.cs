/*
 * Declares the full-screen map, an updatable, disposable window initialized with a player and the
 * north-east and south-west corners as Vector3 values.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Map.FullScreen.Enums;
using General.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Map.FullScreen.Interfaces
{
    public interface IFullScreenMap : ILogic<EFullScreenMapLogicUnit>, IUpdatable,
        IWindow, IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
