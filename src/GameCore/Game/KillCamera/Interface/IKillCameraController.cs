/*
 * Declares the kill camera, initialized with a player. OnDie takes the damage owner's id, the
 * weapon name, a respawn flag and an optional completion callback.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.KillCamera.Enum;
using MVC.Interfaces;
using System;

namespace GameCore.Game.KillCamera.Interface
{
    public interface IKillCameraController : ILogic<EKillCameraLogicUnit>
    {
        void Initialize(IPlayer player);
        void OnDie(int damageOwnerId, string weaponName, bool willRespawn, Action onComplited = null);
    }
}
