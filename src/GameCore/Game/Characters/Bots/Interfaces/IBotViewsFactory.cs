/*
 * Builds a bot's scene parts: CreateBotView makes the GameObject for a skin name, and the other
 * methods create the avatar, hitting and animation controllers for a bot from that view object.
 */
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Bots.Avatars.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotViewsFactory
    {
        GameObject CreateBotView(string skinName);
        IBotAvatarController CreateAvatarController(IBot bot,GameObject botView);
        IAvatarHittingController CreateHittingController(IBot bot, GameObject botView);
        IAvatarAnimationController CreateAvatarAnimController(IBot bot,GameObject botView);
    }
}
