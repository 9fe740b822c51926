/*
 * Single entry point for banner, interstitial, rewarded and offerwall ads. It offers readiness
 * flags, show calls that report an EShowResult, and a bool hook set through SetOnShowAd.
 */
using System;
using PluginWrappers.Advertisings.Emuns;
using Unity.API.Interfaces;
using UnityEngine;

namespace PluginWrappers.Advertisings.Interfaces
{
    public interface IAds : IDisposable
    {
        bool IsReadyInterstitial { get; }
        bool IsReadyRewarded { get; }
        bool IsReadyOfferwall { get; }

        /// <summary>
        /// Takes a host GameObject, the Unity API wrapper and the ad types to enable.
        /// </summary>
        void Initialize(GameObject gameObject, IUnityAPI unityAPI, EAdsType adsType);
        void SetOnShowAd(Action<bool> onShowAd);
        
        void ShowBanner();
        void HideBanner();


        void ShowInterstitial(Action<EShowResult> onComplited);
        void ShowRewarded(Action<EShowResult> onComplited);
        void ShowOfferwall(Action<EShowResult> onComplited);
    }
}
