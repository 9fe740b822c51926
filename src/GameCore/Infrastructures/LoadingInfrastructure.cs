/*
 * Sets up the loading screen's progress bar: a private container gets the shared services, then
 * Initialization binds the controller to the scene's view, initializes it and registers it for
 * Unity events.
 */
using GameCore.Loading.ProgressBar.Controllers;
using GameCore.Loading.ProgressBar.Interfaces;
using MVC;
using Zenject;
using GameCore.Infrastructures.MonoBehaviorStorages;

namespace GameCore.Infrastructures
{
    public class LoadingInfrastructure : BaseInfrastructure
    {
        private readonly DiContainer _container;

        public LoadingInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<Unity.API.Interfaces.IUnityAPI>())
        {
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            LoadingMonoBehaviorStorage loadingStorage = UnityEngine.Object.FindObjectOfType<LoadingMonoBehaviorStorage>();

            _container.Bind<IProgressBarController>().To<ProgressBarController>().AsSingle();

            _container.Resolve<IProgressBarController>().Bind(loadingStorage.ProgressBarControllerView);

            // AsSingle makes this the same instance that was just bound to the view, so the
            // view-bound controller is the one that gets initialized.
            var progressBarController = _container.Resolve<IProgressBarController>();
            progressBarController.Initialization();

            UnityEventMediator.Register(progressBarController);
        }
    }
}
