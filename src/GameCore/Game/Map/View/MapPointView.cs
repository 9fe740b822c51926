/*
 * Draws one marker on the radar or map. The marker shows in yellow or hides as clear, and it plays
 * short coroutine animations that blend its colour and scale back to the current state over half a
 * second when its character shoots, dies or respawns.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Map.View
{
    public class MapPointView : MonoBehaviour
    {
        private const float TimeAnimation = 0.5f;
        private const float RiseShot = 2f;

        [SerializeField] private bool _self;
        [SerializeField] private Image _image;
        [SerializeField] private CanvasRenderer _canvasRenderer;

        private bool _isShow;
        private float _scale = 1f;

        private Vector3 _baseScale;

        private RectTransform _rectTransform;

        private Color _colorShow = Color.yellow;
        private Color _colorHide = Color.clear;
        private Color _colorShot = Color.red;

        /// <summary>
        /// These are the colour and scale that animations end on; they are read each frame, so a
        /// SetShow during an animation changes the animation's target.
        /// </summary>
        private Color CurrentColor => _isShow ? _colorShow : _colorHide;
        private Vector3 CurrentScale => new Vector3(_scale, _scale, _scale);

        public RectTransform RectTransform => _rectTransform ?? (_rectTransform = transform as RectTransform);

        public bool IsActive
        {
            // The marker counts as active only when the image is enabled and the object is active
            // in the hierarchy; the setter changes only the image.
            get => _image.enabled && gameObject.activeInHierarchy;

            set => _image.enabled = value;
        }

        public float Alpha
        {
            get => _canvasRenderer.GetColor().a;

            set => _canvasRenderer.SetColor(new Color(1, 1, 1, value));
        }

        public void SetShow(bool isShow)
        {
            // Returns early when the state is unchanged, which leaves the image colour as it is.
            if (_isShow == isShow)
            {
                return;
            }
            
            _isShow = isShow;
            _image.color = CurrentColor;
        }

        public void SetScale(float scale)
        {
            _scale = scale;
            transform.localScale = Vector3.one * scale;
        }
        
        public void SetRotate(float alpha)
        {
            // Rotates about the screen z axis by the negated angle.
            transform.rotation = Quaternion.Euler(0, 0, -alpha);
        }

        public void PlayShotAnimation()
        {
            // IsActive includes activeInHierarchy, which Unity requires before it can start a
            // coroutine on the object.
            if(IsActive)
            {
                // Flashes from red and from twice the current scale, then blends back to the
                // current colour and scale.
                StartCoroutine(AnimationChangeColor(_colorShot));

                StartCoroutine(AnimationChangeSize(_scale * RiseShot));
            }
        }

        public void PlayDieAnimation()
        {
            // Hides the marker first, so the fade runs from yellow to clear.
            SetShow(false);
            if(IsActive)
            {
                StartCoroutine(AnimationChangeColor(_colorShow));
            }
        }

        public void PlaySpawnAnimation()
        {
            // Shows the marker first, so the fade runs from clear to yellow.
            SetShow(true);
            if (IsActive)
            {
                StartCoroutine(AnimationChangeColor(_colorHide));
            }
        }

        private void Start()
        {
            _isShow = true;
            _baseScale = transform.localScale;

            // Markers other than the self marker start out yellow; the self marker keeps its
            // prefab colour.
            if(!_self)
            {
                _image.color = _colorShow;
            }
        }

        private IEnumerator AnimationChangeColor(Color from)
        {
            float counterTime = 0;
            while ((counterTime += Time.deltaTime) < TimeAnimation)
            {
                _image.color = Color.Lerp(from, CurrentColor, counterTime / TimeAnimation);
                yield return null;
            }

            // The final assignment lands exactly on the target, since the loop exits before the
            // blend reaches full time.
            _image.color = CurrentColor;
        }

        private IEnumerator AnimationChangeSize(float scaleFrom)
        {
            float counterTime = 0;
            Vector3 from = Vector3.one * scaleFrom;

            while ((counterTime += Time.deltaTime) < TimeAnimation)
            {
                transform.localScale = Vector2.Lerp(from, CurrentScale, counterTime / TimeAnimation);
                yield return null;
            }

            transform.localScale = CurrentScale;
        }
    }
}
