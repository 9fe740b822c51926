/*
 * Disposable builder of the UI layout data provider.
 */
using System;
using GameCore.Game.Enums;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    public interface IUiLayoutDataProviderBuilder : IDisposable
    {
        void Build();
    }
}
