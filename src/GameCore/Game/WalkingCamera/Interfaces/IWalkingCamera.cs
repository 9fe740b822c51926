/*
 * Declares an updatable walking camera initialized with a player. It plays from a SpawnPointInfo
 * with a completion callback and can be stopped.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.WalkingCamera.Enums;
using General.Interfaces;
using MVC.Interfaces;
using System;

namespace GameCore.Game.WalkingCamera.Interfaces
{
    public interface IWalkingCamera : ILogic<EWalkingCameraLogicUnit>, IUpdatable
    {
        void Initialize(IPlayer player);
        void Play(SpawnPointInfo pointInfo, Action onComplited);
        void Stop();
    }
}
