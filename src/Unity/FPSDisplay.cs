/*
 * Shows a smoothed frames-per-second figure and can switch its own object on and off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Unity
{
    public class FPSDisplay : MonoBehaviour
    {
        [SerializeField] private Text _fpsText;

        private float _smoothedDeltaTime;

        public void SetState(bool state)
        {
            gameObject.SetActive(state);
        }

        private void Update()
        {
            // Each frame moves the average 10% toward the latest frame time. At a steady 0.02 s it
            // settles at 0.02, which shows as 50 FPS. It starts at 0, so the first frames show
            // high values.
            _smoothedDeltaTime += (Time.deltaTime - _smoothedDeltaTime) * 0.1f;
            _fpsText.text = _smoothedDeltaTime > 0f ? $"{Mathf.RoundToInt(1f / _smoothedDeltaTime)} FPS" : string.Empty;
        }
    }
}
