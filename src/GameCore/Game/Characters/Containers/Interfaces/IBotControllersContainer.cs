/*
 * Holds a bot's avatar, hitting, animation and parachute controllers. Each has a getter and a
 * setter, so a builder can fill the container after creating the controllers and other code reads
 * them back.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Landing.Parachute.Interfaces;

namespace GameCore.Game.Characters.Containers.Interfaces
{
    public interface IBotControllersContainer
    {
        /// <summary>
        /// This is the bot-specific IBotAvatarController, not the player IAvatarController.
        /// </summary>
        IBotAvatarController AvatarController { get; }
        IAvatarHittingController AvatarHittingController { get; }
        IAvatarAnimationController AvatarAnimationController { get; }
        IParachuteController ParachuteController { get; }
        void SetBotAvatarController(IBotAvatarController botAvatarController);
        void SetAvatarHittingController(IAvatarHittingController avatarHittingController);
        void SetAvatarAnimController(IAvatarAnimationController avatarAnimationController);
        void SetParachuteController(IParachuteController parachuteController);
    }
}
