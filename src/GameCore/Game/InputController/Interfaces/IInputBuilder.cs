/*
 * Builds input handling for the local player; disposable.
 */
using GameCore.Game.Characters.Player.Interfaces;
using System;

namespace GameCore.Game.InputController.Interfaces
{
    public interface IInputBuilder : IDisposable
    {
        void BuildLocalPlayerInput(IPlayer player);
    }
}
