/*
 * Builds the tab menu; Build takes no arguments.
 */
namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface ITabMenuBuilder
    {
        void Build();
    }
}
