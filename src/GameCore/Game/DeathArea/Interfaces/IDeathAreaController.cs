/*
 * Runs a death area that starts at a given size, exposes its position, diameter and running flag,
 * and tests whether a point lies within its radius.
 */
using GameCore.Game.DeathArea.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DeathArea.Interfaces
{
    public interface IDeathAreaController : ILogic<EDeathAreaLogicUnit>
    {
        Vector3 Position { get; }
        float Diameter { get; }
        bool IsRunning { get; }
        void Initialize(float startSize);
        void Run();
        bool CheckPointInRadius(Vector3 point);
    }
}
