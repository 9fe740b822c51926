/*
 * Fades a CanvasGroup's alpha toward 1 or 0 only while its owner calls CustomUpdate each frame.
 * Showing or hiding switches interaction and raycast blocking at once, before the fade finishes.
 */
using UnityEngine;

namespace Unity.Components
{
    public class CanvasGroupFader
    {
        private const float FadeSpeed = 5f;

        private readonly CanvasGroup _canvasGroup;
        private float _targetAlpha;

        public CanvasGroupFader(CanvasGroup canvasGroup)
        {
            _canvasGroup = canvasGroup;
            _targetAlpha = canvasGroup.alpha;
        }

        public void StartShowFade()
        {
            _targetAlpha = 1f;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        public void StartHideFade()
        {
            _targetAlpha = 0f;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public void CustomUpdate(float deltaTime)
        {
            // MoveTowards never overshoots the target. At 5 per second with a deltaTime of 0.1,
            // alpha moves 0.5 per call, so a full fade takes 0.2 s.
            _canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, _targetAlpha, FadeSpeed * deltaTime);
        }
    }
}
