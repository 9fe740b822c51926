/*
 * Unity component for a parachute. InitializeTimer activates the object with the canopy hidden,
 * and Update adds frame time until the configured duration is reached. It then shows the canopy,
 * sends ParashuteOpened to the controller, and tints every listed renderer with one random color.
 * Destroy despawns the object through the pool the controller passes in.
 */
using GameCore.Game.Landing.Parachute.Enums;
using GameCore.Game.Pool.Interfaces;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Landing.Parachute.Views
{
    public class ParachuteControllerView : MonoBehaviour, IView<EParachuteControllerLogicUnit>
    {
        [SerializeField] private GameObject _parachuteElement;
        [SerializeField] private MeshRenderer[] _meshRenderer;
        [SerializeField] private Color[] _colors;

        private IBinder<EParachuteControllerLogicUnit> _binder;

        /// <summary>
        /// Set by InitializeTimer and cleared when the timer fires, so Update opens the canopy once
        /// per initialization.
        /// </summary>
        private bool _isTimerInitialized;
        private float _timer;
        private float _timerMaxValue;

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EParachuteControllerLogicUnit.InitializeTimer, InitializeTimer);
            _binder.AddListenerObject(EParachuteControllerLogicUnit.Destroy, Destroy);
        }

        private void InitializeTimer(object someObject)
        {
            // The payload must be a boxed float, which ParachuteController.InitializeAirdrop
            // sends.
            _timerMaxValue = (float) someObject;
            _timer = 0f;
            gameObject.SetActive(true);
            _parachuteElement.SetActive(false);
            _isTimerInitialized = true;
        }

        private void Update()
        {
            if (_isTimerInitialized)
            {
                _timer += Time.deltaTime;

                // Uses greater-or-equal on accumulated deltaTime. A 1-second timer at 60 fps fires
                // on about the 60th frame, and a zero duration fires on the first Update.
                if (_timer >= _timerMaxValue)
                {
                    _parachuteElement.SetActive(true);
                    _isTimerInitialized = false;

                    _binder.InvokeEvent(EParachuteControllerLogicUnit.ParashuteOpened, null);

                    // The integer Random.Range excludes its upper bound, so any index of a
                    // non-empty _colors is valid. An empty array throws here. Reading .material
                    // gives each renderer its own material instance before the color is set.
                    var color = _colors[Random.Range(0, _colors.Length)];
                    foreach (var itemMeshRenderer in _meshRenderer)
                    {
                        itemMeshRenderer.material.SetColor("_Color", color); 
                    }
                }
            }
        }

        private void Destroy(object someObject)
        {
            IPoolWrapper poolWrapper = (IPoolWrapper) someObject;
            poolWrapper.Despawn(gameObject);
        }

        public void OnDestroy()
        {
            // The null check covers a view destroyed before it was ever bound.
            _binder?.Dispose();
        }
    }
}
