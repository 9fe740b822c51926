/*
 * Unity view for a drop item, driven entirely through binder events. It moves its transform on
 * SetPosition and stores the item reference on SetDropItemToView. On Destroy it returns its
 * GameObject to the pool.
 */
using GameCore.Game.DropItems.Items.Enums;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DropItems.Items.Views
{
    public class DropItemView : MonoBehaviour, IView<EDropItemLogicUnit>
    {
        private IPoolWrapper _poolWrapper;
        private IBinder<EDropItemLogicUnit> _binder;

        public IDropItem DropItem { get; private set; }


        public void BinderInitialize(IBinder<EDropItemLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EDropItemLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EDropItemLogicUnit.SetDropItemToView, o => DropItem = (IDropItem)o);
            _binder.AddListenerObject(EDropItemLogicUnit.Destroy, Destroy);
        }

        public void SetDependences(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
        }

        private void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        private void Destroy(object someObject)
        {
            // Without a pool set through SetDependences, Destroy leaves the object in place.
            if (_poolWrapper == null)
            {
                return;
            }

            _poolWrapper.Despawn(gameObject);
        }

        /// <summary>
        /// Disposes the binder when Unity destroys the object; the binder is null if
        /// BinderInitialize never ran.
        /// </summary>
        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
