/*
 * Gives each infrastructure an IUnityAPI and its own UnityEventMediator, and forwards update,
 * enable, disable, pause and quit calls to that mediator. Subclasses supply Initialization and may
 * override the virtual hooks.
 */
using GameCore.Infrastructures.Interfaces;
using Unity.API.Interfaces;
using General.UnityEventMediator;

namespace GameCore.Infrastructures
{
    public abstract class BaseInfrastructure : IInfrastructure
    {
        protected readonly IUnityAPI UnitApi;
        protected readonly IUnityEventMediator UnityEventMediator;

        protected BaseInfrastructure(IUnityAPI unitApi)
        {
            UnitApi = unitApi;
            UnityEventMediator = new UnityEventMediator();
        }

        public abstract void Initialization();

        public virtual void CustomUpdate(float deltaTime)
        {
            if (UnityEventMediator == null) return;

            UnityEventMediator.CustomUpdate(deltaTime);
        }

        public void OnEnable()
        {
            if (UnityEventMediator == null) return;

            UnityEventMediator.OnEnable();
        }

        public void OnDisable()
        {
            if (UnityEventMediator == null) return;

            UnityEventMediator.OnDisable();
        }

        public virtual void ApplicationPause(bool state)
        {
            if (UnityEventMediator == null) return;

            UnityEventMediator.ApplicationPause(state);
        }

        public virtual void OnApplicationQuit()
        {
            if (UnityEventMediator == null) return;

            UnityEventMediator.OnApplicationQuit();

            // Quitting notifies the mediator and then disposes, which also stops the coroutines
            // started through UnitApi.
            Dispose();
        }

        public virtual void Dispose()
        {
            // Coroutines are stopped before the mediator check, so they halt even when there is no
            // mediator.
            UnitApi.StopAllCoroutines();

            if (UnityEventMediator == null) return;

            UnityEventMediator.Dispose();
        }
    }
}
