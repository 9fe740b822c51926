/*
 * Pulses an image's alpha between minAlpha and maxAlpha while a button is interactable. It sets
 * the alpha to zero once, on the frame the button becomes non-interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MainMenu.Views
{
    public class StartGameButtonAnimation : MonoBehaviour
    {
        [SerializeField] Image image;
        [SerializeField] Button button;
        [Range(0f, 10f)] [SerializeField] float timePhase = 1f;
        [Range(0f, 1f)] [SerializeField] float minAlpha;
        [Range(0f, 1f)] [SerializeField] float maxAlpha = 1f;

        private float _counterTime;
        private bool _buttonState;

        private void Start()
        {
            // The counter runs from -timePhase to +timePhase, so the pulse starts at maxAlpha.
            _counterTime = -timePhase;
        }

        private void Update()
        {
            var interactable = button.interactable;
            if (interactable)
            {
                _counterTime = _counterTime + Time.deltaTime;
                if (_counterTime > timePhase)
                {
                    // Wraps the counter back by a full period. With timePhase 1, a counter of 1.02
                    // becomes -0.98, so the alpha jumps back near maxAlpha and the cycle repeats
                    // every 2 seconds.
                    _counterTime = _counterTime - timePhase * 2f;
                }

                // The absolute ratio goes 1 → 0 → 1 over a period, so the alpha is at maxAlpha at
                // both ends and minAlpha at the middle. For example, at counter -0.5 with
                // timePhase 1 the alpha lies halfway between them.
                var alpha = Mathf.Lerp(minAlpha, maxAlpha, Mathf.Abs(_counterTime / timePhase));
                SetAlpha(alpha);
            }
            else if (_buttonState)
            {
                SetAlpha(0f);
            }

            _buttonState = interactable;
        }

        private void SetAlpha(float alpha)
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
