/*
 * Creates parachute controllers for bots and players, each bound to a parachute view taken from
 * the object pool. The two overloads differ only in where the character's animation and hitting
 * controllers come from: ControllersContainer for bots, AvatarsContainer for players. Both then
 * share BuildParashute, which spawns the pooled view and binds it.
 */
using System;
using GameCore.Game.Characters.Bots.Interfaces;
using GameCore.Game.Characters.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Landing.Parachute.Controllers;
using GameCore.Game.Landing.Parachute.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Landing.Parachute.Views;
using GameCore.Game.Pool.Interfaces;
using General.AudioController.Interfaces;
using MVC;
using UnityEngine;

namespace GameCore.Game.Landing.Parachute.Controllers.Factories
{
    public class ParachuteFactory : IParachuteFactory
    {
        private const string ParachutePrefabName = "Parachute";

        private readonly IPoolWrapper _poolWrapper;

        private readonly IAudioController _audioController;

        public ParachuteFactory(IPoolWrapper poolWrapper, IAudioController audioController)
        {
            _poolWrapper = poolWrapper;
            _audioController = audioController;
        }

        public IParachuteController CreateParachute(IBot bot)
        {
            ParachuteController parachuteController = new ParachuteController(bot, bot.ControllersContainer.AvatarAnimationController,
                bot.ControllersContainer.AvatarHittingController, _poolWrapper, _audioController);

            return BuildParashute(bot, parachuteController);
        }

        public IParachuteController CreateParachute(IPlayer player)
        {
            ParachuteController parachuteController = new ParachuteController(player, player.AvatarsContainer.AvatarAnimationController,
                player.AvatarsContainer.AvatarHittingController, _poolWrapper, _audioController);

            return BuildParashute(player, parachuteController);
        }

        /// <summary>
        /// Spawns the pooled prefab at the character's parachute mount and parents it there so it
        /// follows the character. The object is deactivated at once, and the view activates itself
        /// when InitializeTimer arrives.
        /// </summary>
        private IParachuteController BuildParashute(ICharacter character, IParachuteController parachuteController)
        {
            var parachuteParentTransform = character.AvatarTransformPoints.ParachuteParentTransform;

            GameObject parachute = _poolWrapper.Spawn(ParachutePrefabName, parachuteParentTransform.position,
                parachuteParentTransform.rotation, parachuteParentTransform);
            parachute.SetActive(false);

            ParachuteControllerView parachuteControllerView = parachute.GetComponent<ParachuteControllerView>();
            // A prefab without ParachuteControllerView throws here instead of returning an unbound
            // controller.
            if (parachuteControllerView == null)
            {
                throw new Exception("Error. View for ParachuteController is null");
            }

            // The controller is returned already bound, so InitializeAirdrop can reach the view at
            // once.
            parachuteController.Bind(parachuteControllerView);

            return parachuteController;
        }
    }
}
