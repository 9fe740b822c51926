/*
 * Shows a minutes:seconds timer. Once an animation level above zero is set, each new text replays
 * a one-second pulse: the main text fades from red to white while an overlay copy grows and fades
 * out. At level 2 or higher the main text also shakes with a shrinking amplitude. Start caches the
 * rest position and the scales that the animation uses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.GameRound.Views
{
    public class GameTimeView : MonoBehaviour
    {
        private const float DurationTimeAnimation = 1f;
    
        [SerializeField]
        private Text _timerText;

        [SerializeField]
        private Text _timerTextAnim;
        
        private bool _animationState;
        private bool _vibrationState;
        private Vector3 _localPosition;
        private Vector3 _scaleTextDefault;
        private Vector3 _scaleTextAnim;

        [Header("Animation settings")]
        [SerializeField]
        private Color _colorDefault = Color.white;

        [SerializeField]
        private Color _colorAnim = Color.red;

        [SerializeField]
        private Color _colorHide = Color.clear;

        [Range(0,5)]
        [SerializeField]
        private float _animateScale = 1.5f;
    
        [Range(0f, 15f)]
        [SerializeField]
        private float maxVibrationAmplitude = 3;

        public void SetAnimationLevel(int level)
        {
            // Level 1 enables the overlay pulse, level 2 adds the shake, and 0 turns both off.
            _animationState = level > 0;
            _vibrationState = level > 1;
            _timerTextAnim.enabled = _animationState;

            if (_animationState)
                _timerTextAnim.text = _timerText.text;
        }

        public void SetText(int minutes, int secundes)
        {
            // For example, (1, 5) gives "1:05".
            _timerText.text = $"{minutes}:{secundes:00}";
            
            // Coroutines cannot start on an inactive object, so the pulse is skipped while the
            // timer is hidden.
            if (_animationState && gameObject.activeInHierarchy)
            {
                _timerTextAnim.text = _timerText.text;
                StartCoroutine(TextAnimator(DurationTimeAnimation));
            }
        }

        private void Start()
        {
            _scaleTextDefault = Vector3.one;
            _scaleTextAnim = Vector3.one * _animateScale;
            _localPosition = _timerText.transform.localPosition;
        }

        private IEnumerator TextAnimator(float duration)
        {
            // Starts one frame negative so that the first loop pass, after deltaTime is added,
            // runs with interpolator 0.
            float counterTime = -Time.deltaTime;
            // Also ends early if SetAnimationLevel turns the animation off mid-pulse.
            while (_animationState && (counterTime += Time.deltaTime) < duration)
            {
                float interpolator = counterTime / duration;
                float alpha = 1 - interpolator;
                Color currentColor = Color.Lerp(Color.red, Color.white, interpolator);
                _timerText.color = currentColor;

                _timerTextAnim.canvasRenderer.SetColor(currentColor);
                // Squaring makes the overlay fade faster: at the midpoint, alpha 0.5 becomes 0.25.
                _timerTextAnim.canvasRenderer.SetAlpha(alpha * alpha);
                _timerTextAnim.transform.localScale = Vector3.Lerp(_scaleTextDefault, _scaleTextAnim, interpolator);

                if (_vibrationState)
                    _timerText.transform.localPosition = GetShiftLocalPosition(alpha);
                
                yield return null;
            }

            // Restores the cached position so the shake leaves no offset.
            _timerText.transform.localPosition = _localPosition;
        }

        /// <summary>
        /// The amplitude scales with the value passed in, which is the falling alpha; a maximum of
        /// 3 at alpha 0.5 jitters x and y by up to ±1.5.
        /// </summary>
        private Vector3 GetShiftLocalPosition(float interpolator)
        {
            float amplitude = maxVibrationAmplitude * interpolator;
            return new Vector3(
                _localPosition.x + Random.Range(-amplitude, amplitude), 
                _localPosition.y + Random.Range(-amplitude, amplitude),
                _localPosition.z);
        }
    }
}
