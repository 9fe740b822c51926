/*
 * Extends a character with bot-specific parts: a controller container, an AI model, a local flag,
 * and a Build step that takes the character storage. OnBuilded and OnChangeLocal let other code
 * react to building and to local-state changes.
 */
using System;
using GameCore.Game.Characters.Bots.AI.Interfaces;
using GameCore.Game.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Characters.Containers.Interfaces;
using GameCore.Game.Characters.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBot : ICharacter, IHavePosition
    {
        event Action OnBuilded;
        event Action<bool> OnChangeLocal;
        IBotControllersContainer ControllersContainer { get; }
        IBotAiModel AiModel { get; }
        void SetIsLocal(bool isLocal);
        /// <summary>
        /// Returns IBot, so the call can be chained after creation.
        /// </summary>
        IBot Build(ICharactersStorage charactersStorage);
    }
}
