/*
 * Unity view for the map selector. It turns left and right button clicks into LeftButtonPress and
 * RightButtonPress binder events. It fills the name, description and icon widgets from the
 * ShowMapInfo and SetMapIcon events that the controller sends back.
 */
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapSelector.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MapSelector.Views
{
    public class MapSelectorControllerView : MonoBehaviour, IView<EMapSelectorLogicUnit>
    {
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;
        [SerializeField] private Image _mapIcon;
        [SerializeField] private Text _mapNameText;
        [SerializeField] private Text _descriptionText;
        
        private IBinder<EMapSelectorLogicUnit> _binder;

        public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMapSelectorLogicUnit.ShowMapInfo, ShowMapInfo);
            _binder.AddListenerObject(EMapSelectorLogicUnit.SetMapIcon, SetMapIcon);
            
            // Presses carry no payload, because the controller tracks the index itself.
            _leftButton.onClick.AddListener(()=> {_binder.InvokeEvent(EMapSelectorLogicUnit.LeftButtonPress, null);});
            _rightButton.onClick.AddListener(()=> {_binder.InvokeEvent(EMapSelectorLogicUnit.RightButtonPress, null);});
        }

        private void ShowMapInfo(object someObject)
        {
            // The direct cast throws if the payload is anything other than a MapInfoData.
            MapInfoData mapInfoData = (MapInfoData) someObject;
            _mapNameText.text = mapInfoData.Name;
            _descriptionText.text = mapInfoData.Description;
        }

        private void SetMapIcon(object someObject)
        {
            Sprite mapIcon = (Sprite) someObject;
            _mapIcon.sprite = mapIcon;
        }

        public void OnDestroy()
        {
            // The null-conditional covers a view destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
