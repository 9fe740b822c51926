using System;
using General.DailyTasks.Lobby.Enums;
using General.Interfaces;
using MVC.Interfaces;

namespace General.DailyTasks.Lobby.Interfaces
{
    /// <summary>
    /// Combines binder logic, per-frame CustomUpdate and disposal in one controller.
    /// </summary>
    public interface IDailyTasksWindowController : ILogic<EDailyTasksWindowLogicUnit>, IUpdatable, IDisposable
    {
        void Initialization();
    }
}
