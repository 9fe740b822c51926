/*
 * Drives the loading screen's progress bar through a binder. Initialization raises StartLoading
 * once, and every CustomUpdate forwards the scene navigation's loading progress while a scene is
 * loading. BinderInitialize must run before Initialization or CustomUpdate, because both use
 * _binder.
 */
using General.Interfaces;
using GameCore.Enums;
using GameCore.Loading.ProgressBar.Enums;
using GameCore.Loading.ProgressBar.Interfaces;
using General.SceneNavigation.Interfaces;
using MVC.Interfaces;

namespace GameCore.Loading.ProgressBar.Controllers
{
    public class ProgressBarController : IProgressBarController, ILogic<EProgressBarLogicUnit>, IUpdatable
    {
        private readonly ISceneNavigation<ESceneType> _sceneNavigation;
        private IBinder<EProgressBarLogicUnit> _binder;
        
        public ProgressBarController(ISceneNavigation<ESceneType> sceneNavigation)
        {
            _sceneNavigation = sceneNavigation;
        }

        public void BinderInitialize(IBinder<EProgressBarLogicUnit> binder)
        { 
            _binder = binder;
        }

        public void Initialization()
        {
            _binder.InvokeEvent(EProgressBarLogicUnit.StartLoading);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Outside a load nothing is sent, so the bar keeps its last value.
            if (_sceneNavigation.SceneIsLoading)
            {
                _binder.InvokeEvent(EProgressBarLogicUnit.SetProgressValue, _sceneNavigation.SceneLoadingProgress);
            }
        }
    }
}
