/*
 * Wraps the IronSource offerwall behind IAdsOfferwall. Initialize subscribes handlers to the
 * static IronSourceEvents, and Show stores one completion callback and asks the agent to show.
 * Either a show failure or a credit event answers the callback once and then clears it. No load is
 * requested here; readiness comes straight from the agent, and Dispose removes the handlers that
 * Initialize added.
 */
using System;
using System.Collections.Generic;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.Interfaces;
using Unity.API.Interfaces;

namespace PluginWrappers.Advertisings.IronSourceSDK
{
    public class IronSourceOfferwall : IAdsOfferwall
    {
        private readonly IronSource _agent;
        /// <summary>
        /// Set by Show, then invoked and nulled by the first show-failed or credit event.
        /// </summary>
        private Action<EShowResult> _onComplited;
        
        public IronSourceOfferwall(IronSource agent, IUnityAPI unityAPI)
        {
            _agent = agent;
        }

        public bool IsReady => _agent.isOfferwallAvailable();

        public void Initialize()
        {
            IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
            IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
            IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
            IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
            IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
            IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
        }

        public void Show(Action<EShowResult> onComplited)
        {
            _onComplited = onComplited;
            _agent.showOfferwall();
        }

        private void OfferwallAvailableEvent(bool canShowOfferwall)
        {
        }

        private void OfferwallOpenedEvent()
        {
        }
        
        private void OfferwallShowFailedEvent(IronSourceError error)
        {
            _onComplited?.Invoke(EShowResult.Failed);
            _onComplited = null;
        }

        /// <summary>
        /// The offerwall counts as Finished on the first credit event; the credit dictionary is not
        /// read.
        /// </summary>
        private void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
        {
            _onComplited?.Invoke(EShowResult.Finished);
            _onComplited = null;
        }

        private void GetOfferwallCreditsFailedEvent(IronSourceError error)
        {
        }
        
        /// <summary>
        /// Closing does not answer the callback, so a close without any credit leaves it pending
        /// until the next Show replaces it.
        /// </summary>
        private void OfferwallClosedEvent()
        {
        }
        
        public void Dispose()
        {
            IronSourceEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
            IronSourceEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
            IronSourceEvents.onOfferwallShowFailedEvent -= OfferwallShowFailedEvent;
            IronSourceEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
            IronSourceEvents.onGetOfferwallCreditsFailedEvent -= GetOfferwallCreditsFailedEvent;
            IronSourceEvents.onOfferwallAvailableEvent -= OfferwallAvailableEvent;
        }
    }
}
