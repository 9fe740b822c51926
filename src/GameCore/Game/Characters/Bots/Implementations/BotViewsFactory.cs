/*
 * Builds a bot's visual object and the controllers bound to it. CreateBotView loads the prefab at
 * Characters/Bots/{skinName} through the resource provider and instantiates it. Each of the other
 * methods creates a controller from the bot or its model, adds the matching view component to that
 * GameObject, and binds the two with Bind, using the controller's logic-unit enum.
 */
using GameCore.Game.Characters.Avatars.Controllers;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Avatars.Views;
using GameCore.Game.Characters.Bots.Avatars.Controllers;
using GameCore.Game.Characters.Bots.Avatars.Enums;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Characters.Bots.Avatars.Views;
using GameCore.Game.Characters.Bots.Interfaces;
using General.ResourceProviders.Interfaces;
using MVC;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotViewsFactory : IBotViewsFactory
    {
        private readonly IResourceProvider _resourceProvider;

        public BotViewsFactory(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public GameObject CreateBotView(string skinName)
        {
            // The path is built from skinName; for example, a skin named Soldier loads
            // Characters/Bots/Soldier.
            var asset = _resourceProvider.LoadAsset<GameObject>($"Characters/Bots/{skinName}");
            var avatar = Object.Instantiate(asset);
            return avatar;
        }

        public IBotAvatarController CreateAvatarController(IBot bot, GameObject botView)
        {
            var avatarController = new BotAvatarController(bot.Model);
            // AddComponent adds a new component on each call, so calling a Create method twice for
            // one view leaves two view components on the object.
            var avatarControllerView = botView.AddComponent<BotAvatarControllerView>();

            avatarController.Bind<EBotAvatarControllerLogicUnit>(avatarControllerView);

            return avatarController;
        }

        public IAvatarHittingController CreateHittingController(IBot bot, GameObject botView)
        {
            var characterHittingController = new AvatarHittingController(bot);
            var viewHittingController = botView.AddComponent<HittingControllerView>();

            characterHittingController.Bind<EHittingLogicUnit>(viewHittingController);

            return characterHittingController;
        }

        public IAvatarAnimationController CreateAvatarAnimController(IBot bot, GameObject botView)
        {
            var animController = new AvatarAnimationController(bot.Model);
            var animView = botView.AddComponent<AvatarAnimationView>();

            animController.Bind<EAvatarAnimationLogicUnit>(animView);

            return animController;
        }
    }
}
