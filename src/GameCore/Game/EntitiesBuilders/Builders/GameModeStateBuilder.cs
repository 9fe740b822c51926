/*
 * Creates the game mode state for a match. Deathmatch, Survival and Polygon each map to their own
 * state class, built with the DI container. The state is then initialized with the player and
 * returned; any other mode throws.
 */
using System;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.EntitiesBuilders.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.GameModeStates.Implementations;
using GameCore.Game.GameModeStates.Interfaces;
using Zenject;

namespace GameCore.Game.EntitiesBuilders.Builders
{
    public class GameModeStateBuilder : IGameModeStateBuilder
    {
        private readonly DiContainer _container;


        public GameModeStateBuilder(DiContainer container)
        {
            _container = container;
        }


        public IGameModeState BuildGameModeState(EGameMode gameMode, IPlayer player)
        {
            IGameModeState gameModeState = null;

            if (gameMode == EGameMode.Deathmatch)
            {
                gameModeState = new GameModeStateDeathmatch(_container);
            }
            else if (gameMode == EGameMode.Survival)
            {
                gameModeState = new GameModeStateSurvival(_container);
            }
            else if (gameMode == EGameMode.Polygon)
            {
                gameModeState = new GameModeStatePolygon(_container);
            }
            else
            {
                // Thrown before Initialize, so an unsupported mode never yields a partly set-up
                // state.
                throw new Exception($"Error. Not implemented for EGameMode: {gameMode}");
            }

            gameModeState.Initialize(player);

            return gameModeState;
        }
    }
}
