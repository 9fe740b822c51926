/*
 * Internal, disposable builder with a single Build that takes no arguments.
 */
using GameCore.Game.Characters.Avatars.Enums;
using System;

namespace GameCore.Game.EntitiesBuilders.Interfaces
{
    interface IAudioControllerBuilder : IDisposable
    {
        void Build();
    }
}
