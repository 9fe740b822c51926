/*
 * Hosts the task rows. Each transform sent through the binder's AttachObject event is parented
 * under the configured container and has its local scale reset to one, since pooled rows are
 * spawned without a parent.
 */
using General.DailyTasks.Lobby.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace General.DailyTasks.Lobby.Views
{
    public class DailyTasksWindowView : MonoBehaviour, IView<EDailyTasksWindowLogicUnit>
    {
        [SerializeField]
        private Transform _parent;
        
        private IBinder<EDailyTasksWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EDailyTasksWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDailyTasksWindowLogicUnit.AttachObject, AttachObject);
        }

        private void AttachObject(object someObject)
        {
            var someTransform = someObject as Transform;
            
            someTransform.SetParent(_parent);
            someTransform.localScale = Vector3.one;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
