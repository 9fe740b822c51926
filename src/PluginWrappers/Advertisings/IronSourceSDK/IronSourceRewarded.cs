/*
 * Wraps the IronSource rewarded video behind IAdsRewarded. Initialize subscribes handlers to the
 * static IronSourceEvents, and Show stores a completion callback and plays the video. The first of
 * the rewarded, closed or show-failed events answers that callback and clears it. Dispose removes
 * the handlers that Initialize added.
 */
using System;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;

namespace PluginWrappers.Advertisings.IronSourceSDK
{
    public class IronSourceRewarded : IAdsRewarded
    {
        private readonly IronSource _agent;
        /// <summary>
        /// Only one show can be tracked, because Show overwrites any callback still pending.
        /// </summary>
        private Action<EShowResult> _onComplited;

        public IronSourceRewarded(IronSource agent, IUnityAPI unityAPI)
        {
            _agent = agent;
        }

        public bool IsReady => _agent.isRewardedVideoAvailable();

        public void Initialize()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += OnAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += OnAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnAdShowFailedEvent;
        }

        public void Show(Action<EShowResult> onComplited)
        {
            _onComplited = onComplited;
            _agent.showRewardedVideo();
        }

        private void OnAdOpenedEvent()
        {
        }

        /// <summary>
        /// A close reports Failed, so the result depends on event order. If the rewarded event
        /// comes first, the caller gets Finished and this finds the callback already null. If the
        /// close comes first, the caller gets Failed and the later reward reports nothing.
        /// </summary>
        private void OnAdClosedEvent()
        {
            _onComplited?.Invoke(EShowResult.Failed);
            _onComplited = null;
        }

        private void OnAvailabilityChangedEvent(bool available)
        {
        }

        private void OnAdStartedEvent()
        {
        }

        private void OnAdEndedEvent()
        {
        }

        private void OnAdRewardedEvent(IronSourcePlacement placement)
        {
            // Placement data is not read; any reward counts as Finished.
            _onComplited?.Invoke(EShowResult.Finished);
            _onComplited = null;
        }

        private void OnAdShowFailedEvent(IronSourceError error)
        {
            _onComplited?.Invoke(EShowResult.Failed);
            _onComplited = null;
        }

        public void Dispose()
        {
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent -= OnAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= OnAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnAdShowFailedEvent;
        }
    }
}
