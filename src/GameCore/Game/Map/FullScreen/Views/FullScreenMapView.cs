/*
 * Draws the full-screen map by reacting to binder events from the controller and sends button and
 * zoom input back as events. Map coordinates from 0 to 1 become anchored positions by multiplying
 * them by the map image's size, which is read in Start. Markers are parented to the map image, so
 * panning and scaling the image moves and scales them with it. `_mapScale` tracks the image's
 * current scale for focusing and rescaling.
 */
using GameCore.Game.Map.FullScreen.Data;
using GameCore.Game.Map.FullScreen.Enums;
using GameCore.Game.Map.View;
using MVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Map.FullScreen.Views
{
    public class FullScreenMapView : MonoBehaviour, IView<EFullScreenMapLogicUnit>
    {
        [SerializeField]
        private Button _buttonClose;
        [SerializeField]
        private Button _buttonLocation;
        [SerializeField]
        private Image _imageDeathArea;
        [SerializeField]
        private RawImage _imageMap;
        [SerializeField]
        private RectTransform _rectDirection;
        [SerializeField]
        private MapPointView _pointSelf;
        [SerializeField]
        private FullScreenMapZoomView _mapZoomView;
        [SerializeField]
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Map image size captured once in Start, which every point position is multiplied by.
        /// </summary>
        private Vector2 _mapSize;
        private IBinder<EFullScreenMapLogicUnit> _binder;
        private float _mapScale;

        public FullScreenMapView()
        {
        }

        void Start()
        {
            // Start has to run before any positions arrive, because SetPointPosition and
            // SetDeathArea use `_mapSize`.
            _mapSize = _imageMap.rectTransform.sizeDelta;
            _mapScale = _imageMap.transform.localScale.x;
        }

        public void BinderInitialize(IBinder<EFullScreenMapLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EFullScreenMapLogicUnit.Show, Show);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.Close, Close);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.AddPoint, AddPoint);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathAreaEnable, SetDeathAreaEnable);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetMapScale, SetMapScale);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointPosition, SetPointPosition);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetPointScale, SetPointScale);
            _binder.AddListenerObject(EFullScreenMapLogicUnit.SetDeathArea, SetDeathArea);

            _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetSelfPosition, SetSelfPosition);
            _binder.AddListenerVector3(EFullScreenMapLogicUnit.ZoomInitialize, ZoomInitialize);
            _binder.AddListenerVector3(EFullScreenMapLogicUnit.SetFocusOnPoint, SetFocusOnPoint);

            _buttonClose.onClick.AddListener(() => _binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonClosePressed, null));
            _buttonLocation.onClick.AddListener(() => binder.InvokeEvent(EFullScreenMapLogicUnit.ButtonLocationPressed, null));
        }

        /// <summary>
        /// Shifts the image by the point's distance from the middle of the map, multiplied by its
        /// size and current scale. For example, point (0.25,0.25) with size (1000,500) at scale 2
        /// gives an anchored position of (500,250).
        /// </summary>
        private void SetFocusOnPoint(Vector3 point)
        {
            _imageMap.rectTransform.anchoredPosition =
                new Vector2((0.5f - point.x) * _imageMap.rectTransform.sizeDelta.x * _mapScale,
                            (0.5f - point.y) * _imageMap.rectTransform.sizeDelta.y * _mapScale);
        }

        private void Show(object someObject)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }

        private void ZoomInitialize(Vector3 initVector)
        {
            _mapZoomView.Initialization(initVector.x, initVector.y, initVector.z);
            // Slider changes, including those from the zoom buttons, come back to the controller
            // as OnChangeZoom.
            _mapZoomView.OnChangeZoom += (float value) => _binder.InvokeEvent(EFullScreenMapLogicUnit.OnChangeZoom, value);
        }

        /// <summary>
        /// Scales the anchored offset by the ratio of new to old scale, so the same map spot stays
        /// in place. For example, an offset of (100,0) going from scale 1 to 2 becomes (200,0).
        /// </summary>
        private void SetMapScale(object someObject)
        {
            float scale = (float)someObject;
            Vector2 anchorPosition = _imageMap.rectTransform.anchoredPosition;
            float ratio = scale / _mapScale;
            _mapScale = scale;
            _imageMap.transform.localScale = Vector3.one * scale;
            _imageMap.rectTransform.anchoredPosition = anchorPosition * ratio;
        }

        /// <summary>
        /// Only the self marker is scaled here, because the controller scales the other markers
        /// directly.
        /// </summary>
        private void SetPointScale(object someObject)
        {
            float scale = (float)someObject;
            _pointSelf.SetScale(scale);
        }

        /// <summary>
        /// Anchors the marker to the map's bottom-left corner, so anchored positions count from the
        /// corner that matches the south-west origin. The scale is reset after the marker is
        /// re-parented.
        /// </summary>
        private void AddPoint(object someObject)
        {
            MapPointView point = someObject as MapPointView;
            point.RectTransform.anchorMin = Vector2.zero;
            point.RectTransform.anchorMax = Vector2.zero;
            point.transform.SetParent(_imageMap.transform);
            point.transform.localScale = Vector3.one;
        }

        private void SetDeathArea(object someObject)
        {
            DeathAreaInfo info = someObject as DeathAreaInfo;
            SetPointPosition(_imageDeathArea.rectTransform, info.Position);
            SetPointPosition(_rectDirection, info.DirectionPosition);
            // Radius times the map width is used for both the width and the height of the area
            // image.
            _imageDeathArea.rectTransform.sizeDelta = Vector2.one * info.Radius*_mapSize.x;
            _rectDirection.sizeDelta = new Vector2(info.DirectionLength * _mapSize.x, _rectDirection.sizeDelta.y);
            _rectDirection.localEulerAngles = new Vector3(0, 0, info.DirectionAngle);
        }

        private void SetSelfPosition(Vector3 delta)
        {
            _pointSelf.SetRotate(delta.z);
            SetPointPosition(_pointSelf.RectTransform, delta);
        }

        private void SetPointPosition(RectTransform rect, Vector3 delta)
        {
            Vector2 anchorPoint = new Vector2(delta.x * _mapSize.x, delta.y * _mapSize.y);
            rect.anchoredPosition = anchorPoint;
        }

        private void SetPointPosition(object someObject)
        {
            var pair = (KeyValuePair<MapPointView,Vector2>)someObject; 
            SetPointPosition(pair.Key.RectTransform, pair.Value);
        }
        private void SetDeathAreaEnable(object someObject)
        {
            bool isEnable = (bool)someObject;
            _imageDeathArea.enabled = isEnable;
            _rectDirection.gameObject.SetActive(isEnable);
        }

        /// <summary>
        /// Disposes the binder, if one was set, when the view is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            if (_binder == null)
            {
                return;
            }
            _binder.Dispose();
        }
    }
}
