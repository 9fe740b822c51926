/*
 * Declares an updatable progress bar controller with an Initialization method.
 */
using General.Interfaces;
using GameCore.Loading.ProgressBar.Enums;
using MVC.Interfaces;

namespace GameCore.Loading.ProgressBar.Interfaces
{
    public interface IProgressBarController : ILogic<EProgressBarLogicUnit>, IUpdatable
    {
        void Initialization();
    }
}
