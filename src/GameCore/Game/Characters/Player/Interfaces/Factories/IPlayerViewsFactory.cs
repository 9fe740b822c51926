/*
 * Creates a player's view object from a skin name, along with the controllers attached to it.
 * Every controller method takes the player's view GameObject, so a view must exist before any
 * controller is made. The avatar controllers also take the character model, the camera controllers
 * take AvatarTransformPoints, and the animation, hitting and lock-target controllers take the
 * IPlayer.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.TargetLock.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Player.Interfaces.Factories
{
    public interface IPlayerViewsFactory
    {
        GameObject CreateLocalViewNetwork(string skinName);
        GameObject CreateLocalViewGameObject(string skinName);
        IAvatarController CreateLocalAvatarController(ICharacterModel model, GameObject playerView);
        IAvatarController CreateRemoteAvatarController(ICharacterModel model, GameObject playerView);
        /// <summary>
        /// First- and third-person camera controllers share one signature, so the caller picks the
        /// perspective by choosing which method to call.
        /// </summary>
        IAvatarCameraController CreateAvatarFirstPersonCameraController(AvatarTransformPoints avatarTransformPoints,
            GameObject playerView);

        IAvatarCameraController CreateAvatarThirdPersonCameraController(AvatarTransformPoints avatarTransformPoints,
            GameObject playerView);

        IAvatarAnimationController CreateAnimationController(IPlayer player, GameObject playerView);
        IAvatarHittingController CreateHittingController(IPlayer player, GameObject playerView);
        ILockTargetController CreateLockTargetController(IPlayer player, GameObject playerView);
    }
}
