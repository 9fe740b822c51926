/*
 * Wraps the IronSource interstitial behind IAdsInterstitial. Initialize subscribes handlers to the
 * static IronSourceEvents and starts the first load. Show stores one completion callback and asks
 * the agent to show, and the show-failed or closed event reports the result once and then clears
 * that callback. Load failures and closes schedule a delayed reload through a coroutine started by
 * the injected IUnityAPI. Dispose removes the same handlers, and each extra Initialize call adds
 * them again, so the two should be paired.
 */
using System;
using System.Collections;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace PluginWrappers.Advertisings.IronSourceSDK
{
    public class IronSourceInterstitial : IAdsInterstitial
    {
        /// <summary>
        /// Seconds to wait before reloading: WaitOnFailed after a load failure, and WaitOnClose
        /// after a close or a failed show.
        /// </summary>
        private const float WaitOnFailed = 10;
        private const float WaitOnClose = 1;
        private const int ErrorCodeHasReachedLimitDefined = 524;
        private const int ErrorCodeHasReachedDaily = 526;

        private readonly IronSource _agent;
        private readonly IUnityAPI _unityAPI;
        /// <summary>
        /// Holds one pending callback; a second Show before the first ends replaces it, so the
        /// first caller is never told the result.
        /// </summary>
        private Action<EShowResult> _onComplited;
        
        public IronSourceInterstitial(IronSource agent, IUnityAPI unityAPI)
        {
            _agent = agent;
            _unityAPI = unityAPI;
        }

        public bool IsReady => _agent.isInterstitialReady();
        
        public void Initialize()
        {
            IronSourceEvents.onInterstitialAdReadyEvent += OnAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += OnAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += OnAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += OnAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += OnAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += OnAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += OnAdClosedEvent;

            _agent.loadInterstitial();
        }
        
        public void Show(Action<EShowResult> onComplited)
        {
            _onComplited = onComplited;
            _agent.showInterstitial();
        }

        private void OnAdLoadFailedEvent(IronSourceError error)
        {
            // Load failures with error code 524 or 526 are not retried. Any other code reloads
            // after 10 seconds, and this repeats if that load fails too.
            if (error.getErrorCode() != ErrorCodeHasReachedLimitDefined && error.getErrorCode() != ErrorCodeHasReachedDaily)
            {
                TryLoadAgain(WaitOnFailed);
            }
        }

        private void OnAdShowSucceededEvent()
        {
        }

        private void OnAdShowFailedEvent(IronSourceError error)
        {
            // Reloads after 1 second only when no ad is ready, then reports Failed and clears the
            // callback so a later event cannot report twice.
            if (!IsReady)
                TryLoadAgain(WaitOnClose);

            _onComplited?.Invoke(EShowResult.Failed);
            _onComplited = null;
        }

        private void OnAdClickedEvent()
        {
        }

        private void OnAdClosedEvent()
        {
            if (!IsReady)
                TryLoadAgain(WaitOnClose);

            _onComplited?.Invoke(EShowResult.Finished);
            _onComplited = null;
        }

        private void OnAdReadyEvent()
        {
        }

        private void OnAdOpenedEvent()
        {
        }

        private void TryLoadAgain(float waitSecond)
        {
            // The load method is captured as a delegate now and runs once Pause finishes waiting.
            _unityAPI.StartCoroutineDelegate(Pause(waitSecond, _agent.loadInterstitial));
        }

        private IEnumerator Pause(float waitTime, Action callback)
        {
            yield return new WaitForSeconds(waitTime);
            callback?.Invoke();
        }

        public void Dispose()
        {
            IronSourceEvents.onInterstitialAdReadyEvent -= OnAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= OnAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent -= OnAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= OnAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= OnAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= OnAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent -= OnAdClosedEvent;
        }
    }
}
