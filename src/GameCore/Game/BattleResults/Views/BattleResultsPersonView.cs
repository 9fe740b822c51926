/*
 * Places the posed results avatar and switches the results camera on and off in response to binder
 * events, and forwards presses on the avatar button as shot requests. It does no game logic
 * itself.
 */
using GameCore.Game.BattleResults.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.BattleResults.Views
{
    public class BattleResultsPersonView : MonoBehaviour, IView<EBattleResultsPersonLogicUnit>
    {
        [SerializeField] private GameObject _gameObjectParentPersone;
        [SerializeField] private Camera _battleResultCamera;
        [SerializeField] private Button _buttonPersone;

        private GameObject _gameObject;
        private IBinder<EBattleResultsPersonLogicUnit> _binder;

        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Show, Show);
            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.Close, Close);

            _buttonPersone.onClick.AddListener(() =>
            {
                _binder.InvokeEvent(EBattleResultsPersonLogicUnit.ShotButtonPress);
            });
        }

        private void Show(object someObject)
        {
            // The payload must be the avatar GameObject from the controller; it takes the anchor's
            // position and rotation.
            _gameObject = someObject as GameObject;
            _gameObject.transform.position = _gameObjectParentPersone.transform.position;
            _gameObject.transform.rotation = _gameObjectParentPersone.transform.rotation;

            _battleResultCamera.enabled = true;
        }

        private void Close(object someObject)
        {
            // Destroys the avatar received in Show and turns off the results camera.
            Destroy(_gameObject);
            _battleResultCamera.enabled = false;
        }

        public void OnDestroy()
        {
            // Null-conditional so that destroying the view without a bound binder does not throw.
            _binder?.Dispose();
        }
    }
}
