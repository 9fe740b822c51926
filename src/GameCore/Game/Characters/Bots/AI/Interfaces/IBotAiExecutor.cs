/*
 * Bot AI executor: per-frame updating plus disposal, with no members of its own.
 */
using System;
using General.Interfaces;

namespace GameCore.Game.Characters.Bots.AI.Interfaces
{
    public interface IBotAiExecutor : IUpdatable, IDisposable
    {
    }
}
