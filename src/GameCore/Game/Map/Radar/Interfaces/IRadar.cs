/*
 * Declares the radar as an updatable, disposable window that, like the full-screen map, is
 * initialized with a player and two corner points.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Map.Radar.Enums;
using General.Interfaces;
using General.WindowController.Interfaces;
using MVC.Interfaces;
using System;
using UnityEngine;

namespace GameCore.Game.Map.Radar.Interfaces
{
    public interface IRadar : ILogic<ERadarLogicUnit>, IUpdatable,
        IWindow, IDisposable
    {
        void Initialize(IPlayer player, Vector3 northEast, Vector3 southWest);
    }
}
