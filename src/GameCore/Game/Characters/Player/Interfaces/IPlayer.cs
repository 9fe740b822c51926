/*
 * Extends the character contract with a network id, network and avatar containers, position access
 * and disposal.
 */
using System;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using General.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Characters.Player.Interfaces
{
    public interface IPlayer : GameCore.Game.Characters.Interfaces.ICharacter, IHavePosition, IDisposable
    {
        int NetworkdId { get; }
        INetworkContainer NetworkContainer { get; }
        IAvatarsContainer AvatarsContainer { get; }
        /// <summary>
        /// Build takes the characters storage and returns an IPlayer, so the call can be chained
        /// right after construction.
        /// </summary>
        IPlayer Build(ICharactersStorage charactersStorage);
    }
}
