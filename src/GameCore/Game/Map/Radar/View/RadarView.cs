/*
 * Renders the radar. It receives events from the controller through the binder, places pooled
 * point views inside the window, scrolls the map image and rotates the self marker, sizes the
 * death area circle, and sends map button clicks back as OnClickRadar. SetMapSize must arrive
 * before any position events, since it caches the window size they scale by.
 */
using System.Collections.Generic;
using GameCore.Game.Map.Radar.Enums;
using GameCore.Game.Map.View;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Map.Radar.View
{
    public class RadarView : MonoBehaviour, IView<ERadarLogicUnit>
    {
        [SerializeField] private Image _imageDeathArea;
        [SerializeField] private RawImage _imageMap;
        [SerializeField] private Button _buttonMap;
        [SerializeField] private RectTransform _rectWindow;
        [SerializeField] private MapPointView _radarView;

        private Vector2 _windowSize;
        private Vector2 _windowCenter;
        
        private IBinder<ERadarLogicUnit> _binder;

        public void BinderInitialize(IBinder<ERadarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ERadarLogicUnit.Add, Add);
            _binder.AddListenerObject(ERadarLogicUnit.HidePoint, HidePoint);
            _binder.AddListenerObject(ERadarLogicUnit.SetDeathAreaEnable, SetDeathAreaEnable);
            _binder.AddListenerObject(ERadarLogicUnit.SetPointPosition, SetPointPosition);
            _binder.AddListenerVector2(ERadarLogicUnit.SetMapSize, SetMapSize);
            _binder.AddListenerVector3(ERadarLogicUnit.SetDeathArea, SetDeathArea);
            _binder.AddListenerVector3(ERadarLogicUnit.SetRadarPosition, SetRadarPosition);

            _buttonMap.onClick.AddListener(() => _binder.InvokeEvent(ERadarLogicUnit.OnClickRadar, null));
        }

        private void Add(object someObject)
        {
            MapPointView view = someObject as MapPointView;
            // Reparents the point into the window and then resets its local scale to one, because
            // SetParent keeps world scale by default.
            view.transform.SetParent(_rectWindow);
            view.transform.localScale = Vector3.one;
        }

        private void HidePoint(object someObject)
        {
            MapPointView view = someObject as MapPointView;
            view.IsActive = false;
            view.SetShow(false);
        }

        private void SetPointPosition(object someObject)
        {
            var pair = (KeyValuePair<MapPointView, Vector2>)someObject;
            // Radar units of ±1 are scaled by half the window size, so in a 200 by 200 window the
            // position (1, -0.5) lands at (100, -50) from the centre.
            Vector2 vector2 = _windowSize * 0.5f;
            Vector2 position = pair.Value;
            pair.Key.transform.localPosition = new Vector3(vector2.x * position.x, 
                vector2.y * position.y);
            pair.Key.IsActive = true;
            pair.Key.SetShow(true);
        }

        private void SetRadarPosition(Vector3 delta)
        {
            Rect rect = _imageMap.uvRect;
            // Subtracting half the uv size centres the visible part of the map on the player's
            // normalised position.
            rect.x = delta.x - _windowCenter.x;
            rect.y = delta.y - _windowCenter.y;
            _imageMap.uvRect = rect;

            // The self marker turns with the player heading carried in z.
            _radarView.SetRotate(delta.z);
        }

        private void SetDeathArea(Vector3 point)
        {
            Vector2 v = _windowSize * 0.5f;
            _imageDeathArea.transform.localPosition = new Vector3(v.x * point.x,
                v.y * point.y);
            _imageDeathArea.enabled = true;
            // The circle's size is z times half the window width; z = 2 in a 200-wide window gives
            // a 200 by 200 circle.
            _imageDeathArea.rectTransform.sizeDelta = Vector2.one * point.z * _windowSize.x * 0.5f;
        }

        private void SetMapSize(Vector2 rectSize)
        {
            Rect rect = _imageMap.uvRect;
            rect.width = rectSize.x;
            rect.height = rectSize.y;

            _imageMap.uvRect = rect;

            // Stored as the offset that SetRadarPosition subtracts to centre the map on the
            // player.
            _windowCenter = rectSize * 0.5f;

            _windowSize = new Vector2(_rectWindow.rect.width, _rectWindow.rect.height);
        }

        private void SetDeathAreaEnable(object someObject)
        {
            _imageDeathArea.enabled = (bool)someObject;
        }

        public void OnDestroy()
        {
            // Skips disposal when the view is destroyed before it was bound.
            if(_binder == null)
            {
                return;
            }
            
            _binder.Dispose();
        }
    }
}
