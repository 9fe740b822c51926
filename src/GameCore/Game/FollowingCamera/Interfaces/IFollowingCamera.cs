/*
 * Per-frame camera logic that follows a target Transform until Stop is called.
 */
using GameCore.Game.FollowingCamera.Enums;
using General.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.FollowingCamera.Interfaces
{
    public interface IFollowingCamera : ILogic<EFollowingCamera>, IUpdatable
    {
        void Follow(Transform target);
        void Stop();
    }
}
