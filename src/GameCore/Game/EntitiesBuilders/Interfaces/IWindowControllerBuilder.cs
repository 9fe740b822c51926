/*
 * Builds the window controller through a Build that takes no arguments.
 */
using GameCore.Game.Enums;
using Zenject;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IWindowControllerBuilder
    {
        void Build();
    }
}
