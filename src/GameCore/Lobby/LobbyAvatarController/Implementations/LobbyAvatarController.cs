/*
 * Prepares character models as lobby showcase avatars and equips the selected one with a random
 * weapon. AddPlayerModel must run for a name before SelectModel uses it. AddPlayerModel strips the
 * Photon sync components from the model, hides it, attaches an animation view with its controller,
 * and stores everything in a SkinModelData under that name. SelectModel spawns a weapon from the
 * pool, swaps it onto the model's third-person pivot, tells the animation view about the new
 * weapon, and hands the data to the input controller.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Weapons.Components;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.LobbyAvatarAnimationController.Controllers;
using GameCore.Lobby.LobbyAvatarAnimationController.Views;
using GameCore.Lobby.LobbyAvatarInputController.Interfaces;
using GameCore.Lobby.LobbyAvatarInputController.Views;
using MVC;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace GameCore.Lobby.LobbyAvatarController.Implementations
{
    public class LobbyAvatarController : Interfaces.ILobbyAvatarController
    {
        private readonly IPoolWrapper _poolWrapper;
        private readonly ILobbyAvatarInputController _playerSkinRotator;
        /// <summary>
        /// Weapon pool names paired with their cooldowns; the cooldown is passed on to the input
        /// controller when a weapon is picked.
        /// </summary>
        private readonly IList<KeyValuePair<string, float>> _weaponNamesWithCooldown;
        private readonly IDictionary<string, SkinModelData> _skinModelData;

        public LobbyAvatarController(IPoolWrapper poolWrapper,
            ILobbyAvatarInputController playerSkinRotator)
        {
            _poolWrapper = poolWrapper;
            _playerSkinRotator = playerSkinRotator;
            _weaponNamesWithCooldown = new List<KeyValuePair<string, float>>
            {
                new KeyValuePair<string, float>("M249", .1f),
                new KeyValuePair<string, float>("SCARb", .15f),
                new KeyValuePair<string, float>("MGLMK1S", .6f),
                new KeyValuePair<string, float>("M82A1", .8f),
                new KeyValuePair<string, float>("BenelliM4", .6f),
            };
            _skinModelData = new Dictionary<string, SkinModelData>();
        }

        public void AddPlayerModel(string modelName, GameObject modelObject)
        {
            if (modelObject == null)
            {
                throw new Exception($"Error. GameObject for model {modelName} is null.");
            }
            
            var modelRigidBody = modelObject.GetComponent<Rigidbody>();
            // Gravity is turned off so the model does not fall while it is shown in the lobby.
            modelRigidBody.useGravity = false;
            
            modelObject.SetActive(false);
            
            // Removes the Photon transform sync and view from this model. Object.Destroy takes
            // effect at the end of the current frame, not immediately.
            Object.Destroy(modelObject.GetComponent<PhotonTransformView>());
            Object.Destroy(modelObject.GetPhotonView());

            var animationController =
                new LobbyAvatarAnimationController.Controllers.LobbyAvatarAnimationController();
            var animationView = modelObject.AddComponent<LobbyAvatarAnimationView>();
            animationController.Bind(animationView);

            var data = new SkinModelData();
            var avatarTransformPoints =
                modelObject.GetComponent<GameCore.Game.Characters.Avatars.Views.AvatarTransformPoints>();
            
            data.ModelObject = modelObject;
            data.AnimationController = animationController;
            data.AvatarTransformPoins = avatarTransformPoints;
            
            // Adding a name that already exists replaces its data instead of throwing.
            _skinModelData[modelName] = data;
        }

        public void SelectModel(string modelName)
        {
            var currentSkinModelData = _skinModelData[modelName];

            if (currentSkinModelData == null)
            {
                throw new Exception($"Error. No skin data for model {modelName}.");
            }
            
            // Random.Range with integers excludes the upper bound, so the index is 0 to 4 for the
            // five entries. An index of 2 gives MGLMK1S with a 0.6 cooldown.
            var randomWeaponNameWithCooldown =
                _weaponNamesWithCooldown[Random.Range(0, _weaponNamesWithCooldown.Count)];
            var weaponName = randomWeaponNameWithCooldown.Key;
            var weaponCooldown = randomWeaponNameWithCooldown.Value;

            var weaponModelObject = _poolWrapper.Spawn(weaponName, Vector3.zero, null);

            if (weaponModelObject == null)
            {
                throw new Exception($"Error. GameObject for weapon model {weaponName} is null.");
            }
            
            // The new weapon is spawned before the old one is returned to the pool, and only this
            // model's previous weapon is despawned.
            if (currentSkinModelData.WeaponObject != null)
            {
                _poolWrapper.Despawn(currentSkinModelData.WeaponObject);
            } 
            
            currentSkinModelData.WeaponObject = weaponModelObject;
            currentSkinModelData.WeaponCooldown = weaponCooldown;
            
            weaponModelObject.transform.SetParent(currentSkinModelData.AvatarTransformPoins.ThirdPersonWeaponPivot);
            weaponModelObject.transform.localPosition = Vector3.zero;
            weaponModelObject.transform.localEulerAngles = Vector3.zero;
            // The weapon's own hands are hidden because the avatar's hands hold it through IK in
            // the animation view.
            weaponModelObject.GetComponent<WeaponPoints>().GetHands().SetActive(false);

            currentSkinModelData.AnimationController.OnWeaponChange();
            _playerSkinRotator.SetCurrentSkinModelData(currentSkinModelData);
        }
    }
}
