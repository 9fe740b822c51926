/*
 * Declares a disposable builder with a single parameterless Build method.
 */
using System;

namespace GameCore.Lobby.EntitiesBuilders.Interfaces
{
    public interface IAudioControllerBuilder : IDisposable
    {
        void Build();
    }
}
