/*
 * Unity-side half of the death area. It listens on the binder to show, scale and move the area
 * object. It answers GetPositionFromLogic by sending the object's current position back as
 * SetPositionFromView. The uniform scale is set directly to the diameter value it receives.
 */
using GameCore.Game.DeathArea.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DeathArea.Views {
    public class DeathAreaView : MonoBehaviour, IView<EDeathAreaLogicUnit> {
        [SerializeField] private GameObject _areaObject;

        private IBinder<EDeathAreaLogicUnit> _binder;

        public void BinderInitialize(IBinder<EDeathAreaLogicUnit> binder) {
            _binder = binder;
            _binder.AddListenerObject(EDeathAreaLogicUnit.Show, Show);
            _binder.AddListenerObject(EDeathAreaLogicUnit.SetSize, SetSize);
            _binder.AddListenerVector3(EDeathAreaLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EDeathAreaLogicUnit.GetPositionFromLogic, GetPosition);
        }

        private void Show(object someObject) {
            // Unboxing cast: the payload must be a boxed float, which is what the controller
            // sends. An int or double payload would throw InvalidCastException.
            float size = (float) someObject;
            _areaObject.transform.localScale = new Vector3(size, size, size);
            _areaObject.SetActive(true);
        }

        private void SetSize(object someObject) {
            float size = (float) someObject;
            _areaObject.transform.localScale = new Vector3(size, size, size);
        }

        private void SetPosition(Vector3 position) {
            _areaObject.transform.position = position;
        }

        private void GetPosition(object someObject) {
            _binder.InvokeEvent(EDeathAreaLogicUnit.SetPositionFromView, _areaObject.transform.position);
        }

        /// <summary>
        /// Disposes the binder only if BinderInitialize has run.
        /// </summary>
        public void OnDestroy() {
            if (_binder == null) {
                return;
            }

            _binder.Dispose();
        }
    }
}
