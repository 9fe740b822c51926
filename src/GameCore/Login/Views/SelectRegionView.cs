/*
 * Unity view for the region picker. The list button raises ListButtonPressed with no payload, and
 * controller events show or hide the list, write the current-region label and parent new region
 * rows under the list object. OnDestroy disposes the binder.
 */
using GameCore.Login.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Login.Views
{
    public class SelectRegionView : MonoBehaviour, IView<ESelectRegionLogicUnit>
    {
        // Private

        [SerializeField] private Text _currentRegionText;
        [SerializeField] private Button _listRegionButton;
        [SerializeField] private GameObject _regionsListGameObject;
        private IBinder<ESelectRegionLogicUnit> _binder;


        // Public API

        public void BinderInitialize(IBinder<ESelectRegionLogicUnit> binder)
        {
            _binder = binder;
            
            _listRegionButton
                .onClick
                .AddListener(() =>
                {
                    _binder.InvokeEvent(ESelectRegionLogicUnit.ListButtonPressed);
                });
            
            _binder.AddListenerObject(ESelectRegionLogicUnit.SwitchListState, SwitchListState);
            _binder.AddListenerObject(ESelectRegionLogicUnit.DrawCurrentRegion, DrawCurrentRegion);
            _binder.AddListenerObject(ESelectRegionLogicUnit.AttachRegionRow, AttachRegionRow);
        }
        

        // Private
        
        private void AttachRegionRow(object someObject)
        {
            var regionTransform = (Transform) someObject;
            // SetParent keeps the world position and scale by default, so the local scale is reset
            // to one to make the row take on the list's own scale.
            regionTransform.SetParent(_regionsListGameObject.transform);
            regionTransform.localScale = Vector3.one;
        }

        private void DrawCurrentRegion(object someObject)
        {
            var regions = (string)someObject;
            // Null or empty shows the fallback label, which covers the DrawCurrentRegion call sent
            // before any region is known.
            if (string.IsNullOrEmpty(regions))
            {
                _currentRegionText.text = "CURRENT REGION: UNKNOW";
            }
            else
            {
                _currentRegionText.text = $"CURRENT REGION: {regions}";
            }
        }

        private void SwitchListState(object someObject)
        {
            var switchOn = (bool)someObject;
            // The list object itself is toggled, so every row attached under it is hidden or shown
            // with it.
            _regionsListGameObject.SetActive(switchOn);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
