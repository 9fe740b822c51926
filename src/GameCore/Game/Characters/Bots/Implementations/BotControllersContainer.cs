/*
 * Holds the four controllers that belong to one bot; BotBuilder fills each one through its setter,
 * and other code reads them through the public getters. Each property is null until its setter
 * runs, so code that reads them must run after the bot has been built.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces;

namespace GameCore.Game.Characters.Bots.Implementations
{
    public class BotControllersContainer : IBotControllersContainer
    {
        public IBotAvatarController AvatarController { get; private set; }
        /// <summary>
        /// BotBuilder sets this before calling Initialize on the bot's hitting controller and
        /// before registering it with the event mediator.
        /// </summary>
        public IAvatarHittingController AvatarHittingController { get; private set; }
        public IAvatarAnimationController AvatarAnimationController { get; private set; }
        public IParachuteController ParachuteController { get; private set; }

        public void SetBotAvatarController(IBotAvatarController botAvatarController)
        {
            AvatarController = botAvatarController;
        }

        public void SetAvatarHittingController(IAvatarHittingController avatarHittingController)
        {
            AvatarHittingController = avatarHittingController;
        }

        public void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController)
        {
            AvatarAnimationController = avatarAnimationController;
        }

        public void SetParachuteController(IParachuteController parachuteController)
        {
            ParachuteController = parachuteController;
        }
    }
}
