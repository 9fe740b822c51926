/*
 * Per-model state shared by the avatar controller and the input controller. Each SelectModel call
 * replaces the weapon object and its cooldown; the other values are set once.
 */
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Lobby.LobbyAvatarAnimationController.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarController.Implementations
{
    public class SkinModelData
    {

        public ILobbyAvatarAnimationController AnimationController { get; set; }

        public AvatarTransformPoints AvatarTransformPoins { get; set; }

        public GameObject ModelObject { get; set; }

        public GameObject WeaponObject { get; set; }

        public float WeaponCooldown { get; set; }
    }
}
